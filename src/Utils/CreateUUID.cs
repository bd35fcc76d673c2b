/*
 * Hands out GUID strings and random integers from one shared Random, locked because Random is not
 * thread-safe.
 */
using System;

namespace DralaLix.Droid.Utils
{
    public class CreateUUID
    {
        static readonly System.Random getrandom = new System.Random();

        public string BuildUUID()
        {
            return Guid.NewGuid().ToString();
        }
        public int GetRandomNumber(int min, int max)
        {
            
                lock (getrandom) // synchronize
                {
                    // max is exclusive: (1, 10) gives 1 to 9.
                    return getrandom.Next(min, max);
                }
       


        }
    }
}
