/*
 * First and second name of one user listed as valid in SessionOptions.
 */
namespace Capture
{
    public class User
    {
        public string FirstName;
        public string SecondName;
    }

}
