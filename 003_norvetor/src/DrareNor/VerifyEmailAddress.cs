/*
 * Reports whether a string parses as an email address by trying to build a MailAddress, treating
 * any exception as invalid.
 */
using System.Net.Mail;

namespace DrareNor
{
    public class VerifyEmailAddress
    {
        public bool IsValidEmail(string address)
        {
            bool isValid = true;
            try
            {
                var addr = new MailAddress(address);
            }
            catch
            {
                isValid = false;
            }
            return isValid;
        }
    }
}
