namespace SMSBuilderDecoder
{
    /// <summary>
    /// Builds an SMS-SUBMIT PDU as hex characters for AT+CMGS in PDU mode. messageLength is the
    /// number of octets after the service centre part, which is what AT+CMGS is given.
    /// </summary>
    public class SMSBuilder
    {
        public void EncodeOutgoing8BitSMS(char[] serviceCentreNumber, char[] destinationNumber, byte[] data, int dataLength,
                                          out int messageLength, out byte[] messageData)
        {
            byte[] userData = new byte[dataLength];
            for (int i = 0; i < dataLength; i++)
            {
                userData[i] = data[i];
            }
            BuildSubmitPDU(serviceCentreNumber, destinationNumber, 0x04, dataLength, userData, out messageLength, out messageData);
        }

        public void EncodeOutgoing7BitSMS(char[] serviceCentreNumber, char[] destinationNumber, byte[] data, int dataLength,
                                          out int messageLength, out byte[] messageData)
        {
            // Septets are packed low bit first, as SMSDecoder.DecodePDU7BitSMSMessage reads them.
            byte[] userData = new byte[(dataLength * 7 + 7) / 8];
            for (int i = 0; i < dataLength; i++)
            {
                int bitPosition = (i * 7) % 8;
                int septet = data[i] & 0x7F;
                userData[(i * 7) / 8] |= (byte)(septet << bitPosition);
                if (bitPosition > 1)
                {
                    userData[(i * 7) / 8 + 1] |= (byte)(septet >> (8 - bitPosition));
                }
            }
            BuildSubmitPDU(serviceCentreNumber, destinationNumber, 0x00, dataLength, userData, out messageLength, out messageData);
        }

        private void BuildSubmitPDU(char[] serviceCentreNumber, char[] destinationNumber, byte dataCodingScheme, int userDataLength,
                                    byte[] userData, out int messageLength, out byte[] messageData)
        {
            string pdu = EncodeAddress(serviceCentreNumber, true);
            int serviceCentreLength = pdu.Length;

            // SMS-SUBMIT without validity period; message reference 0 lets the modem set it.
            pdu += "0100";
            pdu += EncodeAddress(destinationNumber, false);
            // Protocol identifier 0, then the coding scheme and the user data length.
            pdu += "00" + dataCodingScheme.ToString("X2") + ((byte)userDataLength).ToString("X2");
            for (int i = 0; i < userData.Length; i++)
            {
                pdu += userData[i].ToString("X2");
            }

            messageLength = (pdu.Length - serviceCentreLength) / 2;
            messageData = new byte[pdu.Length];
            for (int i = 0; i < pdu.Length; i++)
            {
                messageData[i] = (byte)pdu[i];
            }
        }

        /// <summary>
        /// Length, type of number (0x91 international when the number has a '+', else 0x81) and
        /// the digits as swapped semi-octets, padded with F. The service centre length counts
        /// octets, type included; the destination length counts digits. No service centre gives
        /// "00", so the modem uses its own.
        /// </summary>
        private string EncodeAddress(char[] number, bool isServiceCentre)
        {
            string digits = "";
            byte typeOfNumber = 0x81;
            if (number != null)
            {
                for (int i = 0; i < number.Length; i++)
                {
                    if (number[i] == '+')
                    {
                        typeOfNumber = 0x91;
                    }
                    else if (number[i] >= '0' && number[i] <= '9')
                    {
                        digits += number[i];
                    }
                }
            }
            if (isServiceCentre && digits.Length == 0)
            {
                return "00";
            }

            int length = isServiceCentre ? (digits.Length + 1) / 2 + 1 : digits.Length;
            string address = ((byte)length).ToString("X2") + typeOfNumber.ToString("X2");
            if (digits.Length % 2 == 1)
            {
                digits += "F";
            }
            for (int i = 0; i < digits.Length; i += 2)
            {
                address += digits[i + 1].ToString() + digits[i];
            }
            return address;
        }
    }
}
