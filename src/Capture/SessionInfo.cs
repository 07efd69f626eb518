/*
 * Plain holder for one capture session's names, speciality, sub-speciality, session number and
 * date, all kept as strings.
 */
using System;
namespace Capture
{
    public class SessionInfo
    {
        public String FirstName { get; set; }
        public String SecondName { get; set; }
        public String Speciality { get; set; }
        public String SubSpeciality { get; set; }
        public String SessionNumber { get; set; }
        public String Date { get; set; }
    }
}
