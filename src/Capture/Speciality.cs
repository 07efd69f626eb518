/*
 * A speciality's name together with its sub-speciality names, serialized inside SessionOptions.
 * The list starts empty.
 */
using System.Collections.Generic;

namespace Capture
{
    public class Speciality
    {
        public string SpecialityName;
        public List<string> SubSpecialitiesList;

        public Speciality()
        {
            SubSpecialitiesList = new List<string>();
        }
    }
}
