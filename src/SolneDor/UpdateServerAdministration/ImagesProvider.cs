/*
 * Supplies eight icon images as one array and exposes a named integer index for each, so code
 * holding the array can select an image by position instead of by resource name.
 */
using System.Drawing;
using SolneDor.UpdateServerAdministration.Properties;

namespace SolneDor.UpdateServerAdministration
{
    public class ImagesProvider
    {
        public static Image[] Images
        {
            get
            {
                // A new array is built on every read; the element order must stay in step with the
                // index properties below, since GreenBall returning 4 only works while green_ball
                // sits fifth.
                return new Image[] { Resources.client_16, 
												     Resources.error_16,
                                     Resources.red_ball,
                                     Resources.yellow_ball,
                                     Resources.green_ball, 
                                     Resources.folded_red,
                                     Resources.folded_yellow,
                                     Resources.folded_green };
            }
        }

        public static int Client
        {
            get
            {
                return 0;
            }
        }
        public static int Error
        {
            get
            {
                return 1;
            }
        }
        public static int RedBall
        {
            get
            {
                return 2;
            }
        }
        public static int YellowBall
        {
            get
            {
                return 3;
            }
        }
        public static int GreenBall
        {
            get
            {
                return 4;
            }
        }
        /// <summary>
        /// Folder indices start at 5, right after the three balls; inserting an image earlier
        /// shifts every later index.
        /// </summary>
        public static int RedFolder
        {
            get
            {
                return 5;
            }
        }
        public static int YellowFolder
        {
            get
            {
                return 6;
            }
        }
        public static int GreenFolder
        {
            get
            {
                return 7;
            }
        }

    }
}
