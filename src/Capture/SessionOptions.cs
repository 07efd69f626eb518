/*
 * Lists of specialities and permitted users that are serialized to SessionOptions.xml. The
 * constructor starts both lists empty.
 */
using System.Collections.Generic;

namespace Capture
{
    public class SessionOptions
    {
        public List<Speciality> SpecialitiesList;
        public List<User> ValidUsersList;

        public SessionOptions()
        {
            SpecialitiesList = new List<Speciality>();
            ValidUsersList = new List<User>();
        }
    }

}
