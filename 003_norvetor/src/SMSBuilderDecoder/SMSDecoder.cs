/*
 * Decodes an SMS PDU given as hexadecimal characters. ReadMessageHeader turns each character pair
 * into a byte, skips any service centre address and reads the originating address from
 * semi-octets. It returns the byte array along with the data coding scheme, the seven timestamp
 * octets as text and the index of the user data length byte. DecodePDU7BitSMSMessage then unpacks
 * GSM 7-bit packed user data from such bytes, one character per seven bits.
 */
using System.Diagnostics;
using intelHexConversion;

namespace SMSBuilderDecoder
{
	public class SMSDecoder
	{
        public byte[] ReadMessageHeader(char[] sms_message, int buffer_length, int messageLength,
                              ref int data_length_position, 
                              ref char [] originating_address,
                              ref string messageTime, ref byte data_coding_scheme)
        {
	            // Holds at most 29 characters plus a terminating zero.
	            originating_address = new char[30];

	            int i;
   	            byte[] data;
	            long header_offset = 0;


	            //Decode the IntelHex string to bytes
	            int total_length = buffer_length / 2;

                bool result = true;
                // At least 2048 bytes, or twice the decoded count; slots past the decoded bytes
                // stay zero.
                int newSize = 2048;
                if(newSize < total_length*2)
                {
                    newSize = total_length*2;
                }

	            data = new byte[newSize];

                IntelHexConversion converter = new IntelHexConversion();
	            //loop through the hex string 

	            for(i = 0; i < total_length; i++)
	            {
                    data[i] = (byte)converter.DecodeIntelHex(
                        (byte)sms_message[(i*2)],
                        (byte)sms_message[(i*2)+1]);
                }
	            //End loop

	            //Extract and display the SMC address
	            header_offset = 0;

	            // When the input holds more bytes than messageLength, the surplus is first taken
	            // as a prefix. A non-zero first byte instead gives the service centre length, and
	            // skipping that many bytes plus the length byte itself lands on the first octet of
	            // the message.
	            if(total_length > messageLength)
	            {
		            header_offset = total_length - messageLength;
		            long address_length = data[0];
		            if(address_length > 0)
		            {
			            //SMC address is sent as part of the header.
			            header_offset = address_length + 1;
		            }
	            }


	            //Get the Sender's Address
                int originationPos = 0;
	            // 0x91 is the international type of address, shown as a leading '+'.
	            if(total_length > header_offset + 2)
                {
                    if(data[ header_offset + 2] == 0x91)
                    {
                        originating_address[0] = '+';
                        originationPos = 1;
                    }
                }
	            //USES MSISDN SEMI-OCTET DIGIT STRING REPRESENTATION TO STORE ORIGINATING ADDRESS.
	            for(i = 0; i < data[ header_offset + 1]; i++)
	            {
                    if(i+originationPos < 29)
                    {
                        if(i%2 == 0)
                        {
				            //Take first 4 bits
                            string s = ((byte)(data[header_offset + 3 + i/2] & 0x0F)).ToString("X1");
                            originating_address[i+originationPos] = (s[0]);
			            }
			            else
			            {
				            //Take other 4 bits
                            string s = ((byte)(data[header_offset + 3 + i/2]/16)).ToString("X1");
				            originating_address[i+originationPos] = (s[0]);
                        }
                    }
	            }

	            //Terminate the originating address
                if(data[ header_offset + 1] + originationPos < 30)
                {
                    originating_address[ data[ header_offset + 1] + originationPos] = (char)0;
                }
                else
                {
                    originating_address[ 29] = (char)0;
                    result = false;
                }

                if(result == true)
                {

                    //Get the data length
                    int addressLength = data[ header_offset + 1];
                    // Moves past the first octet, length, type and digit bytes to the protocol
                    // identifier. 11 digits fill 6 bytes and give 11/2 + 4 = 9, while 10 digits
                    // fill 5 bytes, so 9 is reduced to 8.
                    header_offset += (addressLength /2) + 4;
                    if(addressLength % 2 == 0)
                        header_offset--;

                    data_coding_scheme = data[header_offset + 1];

                    messageTime = "";
                    string s;
                    // Seven timestamp octets, each written low nibble first, then high nibble,
                    // then a space, so byte 0x32 becomes "23 ".
                    for(i = 0; i < 7; i++)
                    {
                        s = ((byte)(data[header_offset + 2 + i] & 0x0F)).ToString("X");
                        string s1 = ((byte)(data[header_offset + 2 + i] / 16)).ToString("X");
                        messageTime += s;
                        messageTime += s1;
                        messageTime += " ";
                    }

                    // The user data length byte follows the 7 timestamp octets.
                    data_length_position = (int)(header_offset + 9);
                }
                else
                {
                    data = null;
                }
                return data;
        }


      
// Decode the PDU 7 bit SMS message
public char [] DecodePDU7BitSMSMessage(byte [] data, int dataLength)
{

	// Returns null when dataLength is zero or negative.
	char [] decoded_data = null;
	if(dataLength > 0)
	{
		long i;
		int bit_position = 0;
		int byte_position = 0;
		int index = 0;

		decoded_data = new char[dataLength];
		
		// dataLength counts characters, not bytes. Bits are read from bit 0 upward, and a
		// character may span two bytes: the first is bits 0 to 6 of byte 0, and the second is bit
		// 7 of byte 0 followed by bits 0 to 5 of byte 1.
		while(index < dataLength)
		{
            byte power;
			byte bit_mask = 0;
			power = 0x01;
			for(i = 0; i < 7; i++)
			{
				if(GetBit(data[byte_position], bit_position) == 1)
				{
					//Set the equivalant bit in the character
					bit_mask |= power;
                }
				//Process the next character
                power<<=1;
				bit_position++;

				if(bit_position > 7)
				{
					bit_position = 0;
					byte_position++;
				}
            }
			// The raw 7-bit code, 0 to 127, is cast to char with no alphabet mapping.
			decoded_data[index++] = (char) bit_mask;
		}
	}
	return decoded_data; 
}

      	
      
		// Get a bit from a byte
        private byte GetBit(byte dataByte, int bitPosition)
        {
            short val = 0x01;
            byte result = 0;
            val<<=bitPosition;
    
            // Returns 1 when the bit at bitPosition (0 being lowest) is set, else 0.
            if((int)(dataByte & val) == val)
            {
                result = 1;
            }     
            return result;
        }
    }
}
