using System;
using System.Linq;
using System.Windows.Forms;

namespace Product_Configuration_Tool
{
    public static class Time
    {
        /// <summary>
        /// Make a Time conversion into second
        /// </summary>
        /// <param name="hour"></param>
        /// <param name="minutes"></param>
        /// <param name="secondes"></param>
        public static int ConvertHourMinuteSecondToSecond(int hour, int minutes, int secondes)
        {
            // Example: 1 h 11 min 38 s gives 3600 + 660 + 38 = 4298.
            return ((hour * 3600) + (minutes * 60) + secondes);
        }

        /// <summary>
        /// Make a Time conversion from sec to hour
        /// </summary>
        /// <param name="time"></param>
        /// <param name="hour"></param>
        /// <param name="minutes"></param>
        /// <param name="secondes"></param>
        public static void ConvertSecondToHourMinuteSecond(int time, out int hour, out int minutes, out int secondes)
        {
            hour = 0;
            minutes = 0;
            secondes = 0;

            // Hours are not wrapped at 24. Because C# % keeps the sign, a negative time gives
            // negative or zero parts.
            hour = time / 3600; // La division entière sur int ignore les décimaux ( 4298/3600 = 1 entier et 1058 reste ( 1058/60 = 17 entier 38 reste  
            minutes = ((time % 3600) / 60); // On recupère le reste de la division entiere peut pas le faire en décimal (taux d'erreur trop important) et on divise le tout par 60 
            secondes = ((time % 3600) % 60);

        }

        /// <summary>
        /// Permet de faire une pause dans le programme. 
        /// </summary>
        /// <param name="milliseconds"></param>
        public static void MakePause(int milliseconds)
        {
            //Pause d'un certain temps 
            int tTickCount = Environment.TickCount;
            // Busy-waits while pumping Windows Forms messages so the window keeps responding; the
            // CPU stays busy for the whole pause.
            while (Environment.TickCount < tTickCount + milliseconds)
            {
                Application.DoEvents();
            }
        }
    }
}
