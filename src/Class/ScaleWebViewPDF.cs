/*
 * Maps a screen width and height to a fixed integer by sorting each dimension into numbered bands
 * and looking the band up in a small table. Both methods follow the same pattern: width checks set
 * a band first, then height checks run and replace it whenever the height falls in a band. Height
 * therefore decides the result when both dimensions match. A size that matches no band keeps band
 * 0 and returns 50. The two methods differ only in some band limits and in their output values.
 */
using System;
using System.Linq;
using DralaLix.Droid.Class;

namespace DralaLix.Droid.Class
{
    public class ScaleWebViewPDF
    {
        /// <summary>
        /// Example: width 360 and height 640 both land in band 3, giving 170. Width 412 with height
        /// 800 gets band 4 from the width, the height matches nothing, and the result is 120.
        /// </summary>
        public int scaleForDevice(Int32 widthScreen, Int32 heightScreen)
        {

            var value = 0;
            var scale = 0;

            // Enumerable.Range takes a start and a count, not an end, so Range(420, 31) covers
            // 420 to 450.
            if (Enumerable.Range(1, 320).Contains(widthScreen))
            {
                scale = 1;
            }
            if (Enumerable.Range(420, 31).Contains(widthScreen))
            {
                scale = 2;
            }
            // Later checks overwrite earlier ones, so order decides the result where bands overlap.
            if (Enumerable.Range(340, 41).Contains(widthScreen))
            {
                scale = 3;
            }
            if (Enumerable.Range(411, 9).Contains(widthScreen))
            {
                scale = 4;
            }

            // Range(400, 134) covers 400 to 533. A height there sets band 1 even when the width
            // chose another band.
            if (Enumerable.Range(400, 134).Contains(heightScreen))
            {
                scale = 1;
            }
            if (Enumerable.Range(690, 41).Contains(heightScreen))
            {
                scale = 2;
            }
            if (Enumerable.Range(610, 41).Contains(heightScreen))
            {
                scale = 3;
            }
            if (Enumerable.Range(731, 10).Contains(heightScreen))
            {
                scale = 4;
            }

            // scale can only be 0 to 4 at this point, so one of the cases always sets value.
            switch (scale)
            {
                case 0:
                    {
                        value = 50;
                        break;
                    }
                case 1:
                    {
                        value = 75;
                        break;
                    }
                case 2:
                    {
                        value = 118;
                        break;
                    }
                case 3:
                    {
                        value = 170;
                        break;
                    }
                case 4:
                    {
                        value = 120;
                        break;
                    }
            }
            return value;
        }

        /// <summary>
        /// Same banding as scaleForDevice, but width band 2 is widened to 400 to 450 and height
        /// band 2 to 690 to 751, with slightly lower outputs. For example, width 405 with no height
        /// match gives band 2 and returns 113, where scaleForDevice returns 50.
        /// </summary>
        public int scaleForDeviceTerminos(Int32 widthScreen, Int32 heightScreen)
        {

            var value = 0;
            var scale = 0;

            if (Enumerable.Range(1, 320).Contains(widthScreen))
            {
                scale = 1;
            }
            if (Enumerable.Range(400, 51).Contains(widthScreen))
            {
                scale = 2;
            }
            if (Enumerable.Range(400, 51).Contains(widthScreen))
            {
                scale = 2;
            }
            if (Enumerable.Range(340, 41).Contains(widthScreen))
            {
                scale = 3;
            }
            if (Enumerable.Range(411, 9).Contains(widthScreen))
            {
                scale = 4;
            }

            if (Enumerable.Range(400, 134).Contains(heightScreen))
            {
                scale = 1;
            }
            // Range(690, 62) spans 690 to 751, so the 731 band inside it wins only because it is
            // tested after this one.
            if (Enumerable.Range(690, 62).Contains(heightScreen))
            {
                scale = 2;
            }
            if (Enumerable.Range(610, 41).Contains(heightScreen))
            {
                scale = 3;
            }
            if (Enumerable.Range(731, 10).Contains(heightScreen))
            {
                scale = 4;
            }

            switch (scale)
            {
                case 0:
                    {
                        value = 50;
                        break;
                    }
                case 1:
                    {
                        value = 72;
                        break;
                    }
                case 2:
                    {
                        value = 113;
                        break;
                    }
                case 3:
                    {
                        value = 167;
                        break;
                    }
                case 4:
                    {
                        value = 117;
                        break;
                    }
            }
            return value;
        }

    }
}
