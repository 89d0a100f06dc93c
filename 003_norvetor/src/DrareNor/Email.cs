/*
 * Sends plain-text email over SMTP and formats alarm notifications. SendAlarm turns one alarm's
 * readings into a subject and a tab-aligned body, then hands them to SendEmail with the sender and
 * server settings read from the configuration store. SendEmail returns true only when the send
 * completes; any exception is caught, its message is kept in lastError, and false is returned.
 */
using System;
using System.Linq;
using System.Net.Mail;

namespace DrareNor
{
    public class Email
    {
        /// <summary>
        /// Cleared at the start of each SendEmail call and set to the exception message when a send
        /// fails, so it only describes the most recent call.
        /// </summary>
        public string lastError;

        public bool SendEmail(string recipient, string from, string subject, string body, string host, int port, bool ssl, string username, string password)
        {
            bool result = false;
            // Created before the try so the finally block can dispose it even when an address
            // fails to parse.
            MailMessage mail = new MailMessage();
            lastError = "";
            try
            {
                // An address that cannot be parsed throws here and is reported through lastError
                // rather than to the caller.
                mail.From = new MailAddress(from);
                mail.To.Add(recipient);
                mail.Subject = subject;
                mail.Body = body;

                SmtpClient client = new SmtpClient();
                client.UseDefaultCredentials = false;
                client.Host = host;
                client.Port = port;
                client.EnableSsl = ssl;
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                // These credentials are the ones used; default credentials are left off, as Mono's
                // SmtpClient throws when they are asked for.
                client.Credentials = new System.Net.NetworkCredential(username, password);
                // Milliseconds, so a send waiting longer than 20 seconds fails.
                client.Timeout = 20000;
                client.Send(mail);

                result = true;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                result = false;
            }
            finally
            {
                mail.Dispose();
            }
            return result;
        }

        public bool SendAlarm(string toAddress, string location, int fileNumber, int channelNumber, string dataType, string alarmType, string alarmTime, float alarmValue, float lowLevel, float highLevel, float hysteresis, byte csq, byte batTenths, int alarmConditionNo)
        {
            string subjectText;
			float battery;

			// Battery arrives in tenths of a volt; for example 37 becomes 3.7 and prints as 3.7V.
			battery = batTenths;
			battery /= 10;
            subjectText = "SYBEVAN Alarm: " + location + ", " + dataType + ", " + alarmType ;
            string messageText;
			messageText = "Location: \t\t" + location + "\n";
            messageText += "Alarm Condition: \t" + alarmConditionNo + "\n";
			messageText += "File Number: \t" + fileNumber + "\n";
            messageText += "Channel Number: \t" + channelNumber + "\n";
            messageText += "Data Type: \t\t" + dataType + "\n";
            messageText += "Alarm Type: \t" + alarmType + "\n";
            messageText += "Alarm Time: \t" + alarmTime + "\n";
            messageText += "Alarm Value: \t" + alarmValue.ToString("0.00") + "\n";
            messageText += "Low Level: \t\t" + lowLevel.ToString("0.00") + "\n";
            messageText += "High Level: \t" + highLevel.ToString("0.00") + "\n";
            messageText += "Hysteresis: \t" + hysteresis.ToString("0.00") + "\n";
			messageText += "Battery: \t\t" + battery.ToString("0.0") + "V\n";
			messageText += "CSQ: \t\t\t" + csq;
			

			// The configuration is looked up again for each setting, and SSL is always passed as
			// off for alarms.
			return SendEmail(toAddress, ConfigurationStore.Configuration.GetInstance().GetConfiguration().Email.from, subjectText, messageText,
                ConfigurationStore.Configuration.GetInstance().GetConfiguration().Email.host,
                ConfigurationStore.Configuration.GetInstance().GetConfiguration().Email.port, false,
                ConfigurationStore.Configuration.GetInstance().GetConfiguration().Email.username,
                ConfigurationStore.Configuration.GetInstance().GetConfiguration().Email.password);
        }
        
    }
}
