/*
 * Checks pressure readings against the configured closed-loop rules. For the first rule that fits,
 * it queues an upload that raises a controller's pressure offset for a time. ClosedLoopDataCheck
 * filters each rule by site, file, threshold, recency, minutes of the day and date range.
 * UpdateClosedLoop works out the offset and looks up the controller's telephone number.
 * DoGCRControllerUpload builds the command bytes and writes them to a file for that number.
 */
using System;
using gcrdatabase;
using ConfigurationStore;  
using serialComms;
using standardTypeByteArrayConversions;
using timeConvert;

namespace RenlaDex
{
	class ClosedLoop
	{
		/// <summary>
		/// The rule list is loaded once, in the constructor, from the configured database path.
		/// </summary>
		private GCRClosedLoopData closedLoopItemStore;
		private string datatbasePath;
		public ClosedLoop() 
		{
			datatbasePath = Configuration.GetInstance().GetConfiguration().Database1.databasePath;
			closedLoopItemStore = new GCRClosedLoopData(datatbasePath);
		}

		public void ClosedLoopDataCheck(double valuedm, long pointTimeTicks, int pointFileNumber, string locationConfigName)
		{ 
			foreach (gcrClosedLoopDataStruct item in closedLoopItemStore.closedLoopList)
			{
				// pointFileNumber is compared after adding 1, so a pointFileNumber of 0 matches a
				// rule whose cpfile is 1.
				if ((locationConfigName == item.cp) && (item.cpfile == pointFileNumber+1) && (item.enabled == true))
				{
										
					// Only readings strictly below the rule's pressure trigger the check. A
					// reading equal to pressuredm is ignored.
					if (valuedm < item.pressuredm)
					{
			
						// need to check that point is recentish, otherwise it is a backfill
						DateTime timeNow =  TimeCoversionsLocal.GetCurrenLoggingTimeNow();
						// The cutoff is the current UTC file time minus persistancemins minutes.
						// With 15, that is 900 seconds' worth of ticks, and points at or before
						// the cutoff are skipped.
						long timeNowTicks = timeNow.ToFileTimeUtc(); 
						timeNowTicks = timeNowTicks - (item.persistancemins*60*TimeCoversions.tickSecond);   // going back in time
						if (pointTimeTicks > timeNowTicks)   // if pointTime is later than timeNow-pingtime
						{	
							// this is where I need to check month and day of month agaisnt according to alogrithm
							int[] arraDMYMSD = new int[6];
							//number  1 is seconds 2 is minutes 3 is hours 4 is day of month 5 is month 6 is year
							TimeCoversions.TicksToTimeArraySMHDMY(pointTimeTicks , arraDMYMSD);
							// This is the minute of the day, not an hour. For example, 13:45 gives
							// 45 + 13 * 60 = 825.
							int dayHour = arraDMYMSD[1] + (arraDMYMSD[2] * 60);

							// The window is inclusive and does not wrap past midnight, so a from
							// value greater than the to value matches no time.
							if ((dayHour >= item.prvtimefrommins)  && (dayHour <= item.prvtimetomins)) 
							{
								// month for day of year
								bool excludedDaterange =  false;
								bool excludedDaterange2 = false;
								// A range wraps the year end when from comes after to, comparing
								// the month and then the day. For example, month 11 to month 2
								// wraps, while month 2 to month 11 does not.
								if ((item.prvfrommonth < item.prvtomonth) || (item.prvfrommonth == item.prvtomonth && item.prvfromday <= item.prvtoday))
								{
									excludedDaterange = false;
								}
								else 
								{ 
									excludedDaterange = true;
								} 
							
								// excludedDaterange2 is set when the point falls between from and
								// to inclusive; for a wrapped range it is set when the point falls in
								// the middle gap after to and before from, then inverted so that dates
								// outside the gap count as inside.
								if (excludedDaterange)
								{
									if (((arraDMYMSD[4] > item.prvtomonth) || (arraDMYMSD[4] == item.prvtomonth && arraDMYMSD[3] > item.prvtoday))
										&& ((arraDMYMSD[4] < item.prvfrommonth) || (arraDMYMSD[4] == item.prvfrommonth && arraDMYMSD[3] < item.prvfromday)))
									{
										excludedDaterange2 = true;
									}
								}
								else if ((arraDMYMSD[4] > item.prvfrommonth) ||(arraDMYMSD[4] == item.prvfrommonth && arraDMYMSD[3] >= item.prvfromday))
								{
									if ((arraDMYMSD[4] < item.prvtomonth) || (arraDMYMSD[4] == item.prvtomonth && arraDMYMSD[3] <= item.prvtoday))
									{
										excludedDaterange2 = true;
									}
								} 
								// With the wrapped range from month 11 to month 2, a point in
								// month 6 is in the gap, so after inversion it is false. A point
								// in month 12 is not in the gap, so after inversion it is true.
								if (excludedDaterange)
								{
									excludedDaterange2=!excludedDaterange2;
								}

								if (excludedDaterange2)
								{	
									UpdateClosedLoop(item, (long)valuedm);
									break;
								}								
							}
							// Once a recent reading below the threshold is found for a matching
							// rule, the loop ends whether or not the time and date checks passed.
							// So at most one rule is acted on per call.
							break;
						} 
					}
				}
			}
		}
	
		/// <summary>
		/// Acts only when the controller site's folder already exists. The result of loading the
		/// configuration is not checked before its SIM number is read.
		/// </summary>
		private void UpdateClosedLoop(gcrClosedLoopDataStruct item, long valuedm) 
		{
			int retVal;
			string locDir;
			long tmpDiffer;

			retVal = GCRDatabase.CreateLoggerFolder(datatbasePath, item.prv, out locDir);
				
			if (retVal == 2)   // 2: the folder already exists
			{
				LocationConfigurationStore.LocationConfiguration locationConfiguration 
					= new LocationConfigurationStore.LocationConfiguration(item.prv, locDir);
				locationConfiguration.LoadLocationConfiguration();
				string telNumber = locationConfiguration.TelNumbers.SimNumber;					
			
				if (item.prvFixedPressureOffsetEnabled)
				{
					tmpDiffer = item.prvFixedPressureOffsetdm;
				}
				else
				{
					// With a pressuredm of 200, a valuedm of 170 and a gain of 15, the offset is
					// 30 * 15 / 10 = 45. A maximum of 40 caps it at 40. Any result of 1 or below
					// is then raised to 1.
					tmpDiffer = (item.pressuredm - valuedm) * item.controlgaintenths / 10;
					if (tmpDiffer > item.prvMaxPressureOffsetdm)
                    {
						tmpDiffer = item.prvMaxPressureOffsetdm;
					}
				}
				// make minimum override of 1?
				if (tmpDiffer <= 1)
				{
					tmpDiffer = 1;
				}
								
				// The casts to ushort keep only the low 16 bits of the offset and the duration.
				DoGCRControllerUpload(telNumber, (ushort) tmpDiffer, (ushort) item.prvPressureOffsetDurationMins);
			}
		} 
	
		/// <summary>
		/// Writes a 4-byte little-endian header: the command code, then the data length. It returns
		/// 4 as the offset where the data starts. A dataLength of 4 gives length bytes 4 and 0 and
		/// an 8-byte array.
		/// </summary>
		int InitUploadCommandArray(ushort commandCode, int dataLength, out byte[] commandArray)
		{
			int index = 4;
			commandArray = new Byte[(int) dataLength + 4];
			commandArray[0] = (byte) (commandCode & 0x00ff);
			commandArray[1] = (byte) ((commandCode & 0xff00) >> 8);
			commandArray[2] = (byte) (dataLength & 0x00ff);
			commandArray[3] = (byte) ((dataLength & 0xff00) >> 8);
	
			return index;
		}

		/// <summary>
		/// Code 0xFFFF with length 0 gives the 4-byte marker FF FF 00 00, which closes the
		/// parameter list.
		/// </summary>
		void CreateUploadEndOfParametersFileByteArray(out byte[] commandArray)
		{
			InitUploadCommandArray(0xFFFF, 0, out commandArray);
		}
		
		/// <summary>
		/// Returns true whenever it completes. Exceptions from the builder or the file write are
		/// not caught here.
		/// </summary>
		private bool DoGCRControllerUpload(string telNumber, ushort pressureoffsetdm, ushort duration)
		{
			GCRUploadCommandStringBuilder commandStringBuilder = new GCRUploadCommandStringBuilder(false);
			byte[] gcrControllerUploadString;
			int gcrControllerUploadStringLength;
			int uploadStringInsertPoint = 0;
			int uploadStringDataLength;
			byte[] tempCommand;
			int index;
	
			uploadStringDataLength = commandStringBuilder.InitGCRUploadString(out gcrControllerUploadString, RenlaDexConstants.UPLOAD_STRING_SIZE);
				
			// The header declares 4 data bytes, which the two 16-bit values that follow fill: the
			// offset, then the duration.
			index = InitUploadCommandArray(770, 4, out tempCommand);   // the controller's timed pressure offset, as in evtaTia
			index += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(pressureoffsetdm, tempCommand, index);
			index += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(duration, tempCommand, index);
			// The data length and the insert point are passed by ref and carried into the end
			// marker and the terminator, so the three steps must run in this order.
			commandStringBuilder.UpdateGCRUploadString(gcrControllerUploadString, ref uploadStringDataLength, tempCommand, tempCommand.Length, ref uploadStringInsertPoint);
		
			CreateUploadEndOfParametersFileByteArray(out tempCommand);
			commandStringBuilder.UpdateGCRUploadString(gcrControllerUploadString, ref uploadStringDataLength, tempCommand, tempCommand.Length, ref uploadStringInsertPoint);
				
			commandStringBuilder.TerminateGCRUploadString(
				(byte) valbeLia.SourceTypes.ST_LOGGER, 
				(byte) valbeLia.SourceTypes.ST_ANY,
				gcrControllerUploadString, 0, uploadStringDataLength, uploadStringInsertPoint, 
				out gcrControllerUploadStringLength);

			// The finished string is written as a 'P' file keyed by the controller's telephone
			// number under the database path.
			commandStringBuilder.WriteUploadStringToGPRSFTPFile
				(datatbasePath, telNumber, 'P', gcrControllerUploadString, gcrControllerUploadStringLength);

			return true;
		}
	}
}
