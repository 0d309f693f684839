/*
 * Pairs an integer quality with an optional label, so a list control can display it as text while
 * getValue returns the number.
 */
using System;

namespace Screenomatik
{
    class Quality
    {
        int value;
        String description;

        public Quality(int quality, String description)
        {
            this.value = quality;
            this.description = description;
        }

        public override String ToString()
        {
            // A null description gives "90"; otherwise "90 (label)".
            if (description == null)
            {
                return Convert.ToString(value);
            }
            else
            {
                return Convert.ToString(value) + " (" + description + ")";
            }
        }

        public int getValue()
        {
            return value;
        }
    }
}
