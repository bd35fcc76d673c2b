using System;
using System.Linq;
using DralaLix.Droid.Class;

namespace DralaLix.Droid.Class
{
    /// <summary>
    /// Picks a PDF web view zoom from screen size in the units supplied by the caller.
    /// </summary>
    public class ScaleWebViewPDF
    {
        public int scaleForDevice(Int32 widthScreen, Int32 heightScreen)
        {

            var value = 0;
            var scale = 0;

            // Enumerable.Range takes a start and a count, not an end, so Range(420, 450) covers
            // 420 to 869 and these spans overlap.
            if (Enumerable.Range(1, 320).Contains(widthScreen))
            {
                scale = 1;
            }
            if (Enumerable.Range(420, 450).Contains(widthScreen))
            {
                scale = 2;
            }
            // Later checks overwrite earlier ones, so order decides the result: width 430 matches
            // both Range(420, 450) and Range(411, 419) and ends as scale 4.
            if (Enumerable.Range(340, 380).Contains(widthScreen))
            {
                scale = 3;
            }
            if (Enumerable.Range(411, 419).Contains(widthScreen))
            {
                scale = 4;
            }

            // Height checks run after width and override it whenever any of them matches.
            if (Enumerable.Range(400, 533).Contains(heightScreen))
            {
                scale = 1;
            }
            if (Enumerable.Range(690, 730).Contains(heightScreen))
            {
                scale = 2;
            }
            if (Enumerable.Range(610, 650).Contains(heightScreen))
            {
                scale = 3;
            }
            if (Enumerable.Range(731, 740).Contains(heightScreen))
            {
                scale = 4;
            }

            // Scale 0, meaning nothing matched, falls back to 50.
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
        /// Same selection as scaleForDevice with its own height bands and slightly smaller zoom
        /// values for the terms screen.
        /// </summary>
        public int scaleForDeviceTerminos(Int32 widthScreen, Int32 heightScreen)
        {

            var value = 0;
            var scale = 0;

            if (Enumerable.Range(1, 320).Contains(widthScreen))
            {
                scale = 1;
            }
            if (Enumerable.Range(400, 450).Contains(widthScreen))
            {
                scale = 2;
            }
            if (Enumerable.Range(400, 450).Contains(widthScreen))
            {
                scale = 2;
            }
            if (Enumerable.Range(340, 380).Contains(widthScreen))
            {
                scale = 3;
            }
            if (Enumerable.Range(411, 419).Contains(widthScreen))
            {
                scale = 4;
            }

            if (Enumerable.Range(400, 533).Contains(heightScreen))
            {
                scale = 1;
            }
            // Range(690, 751) spans 690 to 1440, so a later band such as 731 still wins only
            // because it is tested after this one.
            if (Enumerable.Range(690, 751).Contains(heightScreen))
            {
                scale = 2;
            }
            if (Enumerable.Range(610, 650).Contains(heightScreen))
            {
                scale = 3;
            }
            if (Enumerable.Range(731, 740).Contains(heightScreen))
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
