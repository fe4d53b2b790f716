using System.Diagnostics.PerformanceData;
using System.Drawing;
using MLUSBService;

namespace MLDockLib
{
    public class CMLUIUX
    {  
         
        /// <summary>
        /// Index order matches array_status_color.
        /// </summary>
        public enum StateColorIdx
        {
            Processing,
            Error,
            Warning,
            Sucess
        }

        public enum Message_languageIdx
        {
            English,
            Simplified_Chinese,
            Traditional_Chinese,
            Japanese
        }

        /// <summary>
        /// One row of 15 status labels per Message_languageIdx (only English is given), indexed by
        /// the USB server status value.
        /// </summary>
        public static string[,] arry_status = {
            {"", "Ready", "Online", "Busy", "Online", "Ready", "Error", "Offline", "Error", "Loading",
            "Ready", "Offline", "Online", "Offline", "Ready"}
        };

        /// <summary>
        /// Black = Processing, Red = Error, BurlyWood = Warning, Green = Sucess.
        /// </summary>
        public static Color[] array_status_color =
        {
            Color.Black, Color.Red, Color.BurlyWood, Color.Green
        };

    }


}
