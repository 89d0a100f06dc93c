using System;
using System.Xml;
using gcrdatabase;
using serialComms;
using standardTypeByteArrayConversions;
using timeConvert;

namespace RenlaDex
{
	/// <summary>
	/// Holds two lists built from the site tree: locations with data collection enabled go in
	/// callOutList and are scheduled, the rest with a SIM number go in callInList.
	/// </summary>
	public class CallScheduler
	{
		public CallList callOutList;
		public CallList callInList;
		/// <summary>
		/// PutItemUpdateRetryCallTime compares the incremented count to this, so with 2 a failed
		/// call gets exactly one quick retry before falling back to the normal schedule.
		/// </summary>
		int maxRetries = 2;
		int retryCallFrequencySeconds = 30;

		public CallScheduler()
		{
			callOutList = new CallList();
			callInList = new CallList();
		}

		public void CreateLocationCallLists()
		{
			string fileName = "DatabaseTree.xml";
			string databasePath = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath;
			string filePathName = databasePath + "\\" + fileName;

			XmlTextReader reader = new XmlTextReader(filePathName);
			// Clearing the resolver stops external entities and DTDs in the tree file from being
			// fetched.
			reader.XmlResolver = null;
			XmlReaderSettings settings = new XmlReaderSettings();
			XmlReader xmlDoc = XmlReader.Create(reader, settings);
			// Any read or parse error ends the scan silently, leaving whatever sites were added so
			// far; the reader is only closed on the success path.
			try
			{
				while (xmlDoc.Read())
				{
					if ((xmlDoc.IsStartElement() == true) && (xmlDoc.Name == "Site"))
					{
						string locationName = xmlDoc.GetAttribute("id");
						locationName = locationName.Trim();
						if (locationName.Length > 0)
						{
							callListStruct callListStruct = new callListStruct();
							callListStruct.callOutIsBeingCalled = false;
							callListStruct.locationName = locationName;
							// A true return means call-out is enabled, so the item gets a next
							// call time before joining the call-out list.
							if (GetLoggerCallParameters(databasePath, ref callListStruct) == true)
							{
								CalculateItemsNextScheduledCallTime(ref callListStruct);
								callOutList.Add(callListStruct);
							}
							else if ((callListStruct.telNumber != null) && (callListStruct.telNumber.Length > 0))
							{
								callInList.Add(callListStruct);
							}
						}
					}
				}
				reader.Close();
			} 
			catch (Exception e) {}
		}

		/// <summary>
		/// Returns false when the folder was not pre-opened or the configuration fails to load;
		/// callItem is then left with only the fields the caller set.
		/// </summary>
		public bool GetLoggerCallParameters(
			string databasePath, ref callListStruct callItem) 
		{
			bool callOutEnabled = false;
			string locationDirectory;
			int retVal = GCRDatabase.CreateLoggerFolder(databasePath, callItem.locationName, out locationDirectory);
			if (retVal == 2)   // 2: the folder already exists
			{
				LocationConfigurationStore.LocationConfiguration locationConfiguration 
					= new LocationConfigurationStore.LocationConfiguration(callItem.locationName, locationDirectory);
				if (locationConfiguration.LoadLocationConfiguration() == true)
				{
					callOutEnabled = locationConfiguration.DataCollector.DataCollectorEnabled;
					callItem.telNumber = locationConfiguration.TelNumbers.SimNumber;
					callItem.telNumber = callItem.telNumber.TrimEnd();
					callItem.telNumber = callItem.telNumber.TrimStart();
					callItem.callOutDayStartTimeSeconds = locationConfiguration.DataCollector.DataCollectorCallTimeSeconds;
					callItem.callOutFrequencySeconds = locationConfiguration.DataCollector.DataCollectorCallFrequencySeconds;
					callItem.portType = locationConfiguration.TelNumbers.PortMode;
				}
			}
			return callOutEnabled;
		}

		/// <summary>
		/// Adds a pseudo-item that drives the periodic message check on the controller port; its
		/// name and number are the same text so UpdateCallItem can match it.
		/// </summary>
		public void CreateCheckSMSCallItem()
		{
			callListStruct callListStruct = new callListStruct();
			callListStruct.callOutIsBeingCalled = false;
			callListStruct.locationName = "Check SMS";
			callListStruct.telNumber = "Check SMS";
			callListStruct.callOutDayStartTimeSeconds = 0;
			callListStruct.callOutFrequencySeconds = 60;
			callListStruct.callOutRetryCount = 1;
			callListStruct.portType = ConfigurationStore.Configuration.portType.twgsmGcrControllerPort;
			CalculateItemsNextScheduledCallTime(ref callListStruct);
			callOutList.Add(callListStruct);
		}

		//
		// Called when we have received a message from a location
		// indicating that there might not be any more messages waiting
		// to be sent to that location, but we should check anyway.
		//
		public void SetSendSMSItemCallFrequency(ref callListStruct callItem)
		{
			//
			// If we need to change it.
			//
			if (callItem.callOutFrequencySeconds > 1)
			{
				callItem.callOutFrequencySeconds = 1;
				callOutList.UpdateCallItem(callItem);
			}
		}

		//
		// Called when we have received a message from a location
		// that might mean that there are more messages waiting
		// to be sent to that location.
		//
		public void SetReceiveSMSItemCallFrequency(ref callListStruct callItem)
		{
			callItem.callOutFrequencySeconds = 60;
			callOutList.UpdateCallItem(callItem);
		}

		public bool GetFirstScheduledCallItem(ConfigurationStore.Configuration.portType portType, ref callListStruct callItem)
		{
			return callOutList.GetNextCallItem(portType, out callItem);
		}

		/// <summary>
		/// Finds the next slot on a daily grid anchored at callOutDayStartTimeSeconds with step
		/// callOutFrequencySeconds, then converts to absolute ticks. Example: start 36000 (10:00),
		/// step 3600, now 40000 into the day gives 36000, then 39600, then 43200 (12:00). A step of
		/// zero or less never ends the loops.
		/// </summary>
		public void CalculateItemsNextScheduledCallTime(ref callListStruct callItem)
		{
			long currentTimeSeconds = TimeCoversionsLocal.GetCurrentLoggingTimeTicks() / TimeCoversions.tickSecond;
			long currentTimeSecondsStartOfDay;
			// Day boundaries come from the logging clock taken modulo one day, not from a local
			// calendar.
			long dayTimeSeconds = currentTimeSeconds % TimeCoversions.secondsInADay;

			currentTimeSecondsStartOfDay = currentTimeSeconds - dayTimeSeconds;
			callItem.callOutNextCallTimeTicks = callItem.callOutDayStartTimeSeconds;
			//
			// If the current time is earlier in the day than required call time, then
			// go back day by day subtracting the call frequency seconds from the required
			// call time in the day until we find a call time which is earlier in the day
			// than the current time - this is the next call.
			//
			if (dayTimeSeconds < callItem.callOutNextCallTimeTicks)
			{
				// Steps back past the current time of day, leaving a slot at or before now; the
				// second loop then moves it forward to the first slot at or after now.
				while (dayTimeSeconds < callItem.callOutNextCallTimeTicks)
				{
					callItem.callOutNextCallTimeTicks -= callItem.callOutFrequencySeconds;
				}
			}
			//
			// If the current time is later in the day than required call time, then
			// go forward day by day in the day adding the call frequency to the required
			// call time, until we find a call time that is later in the day than the
			// current time. 
			//
			if (dayTimeSeconds > callItem.callOutNextCallTimeTicks)
			{
				while (dayTimeSeconds > callItem.callOutNextCallTimeTicks)
				{

					callItem.callOutNextCallTimeTicks += callItem.callOutFrequencySeconds;
				}
			}
			// The result so far is seconds within the day, and may be negative or past one day;
			// adding the day start and scaling to ticks makes it absolute.
			callItem.callOutNextCallTimeTicks += currentTimeSecondsStartOfDay;
			callItem.callOutNextCallTimeTicks *= TimeCoversions.tickSecond;
		}

		public void PutItemUpdateScheduledCallTime(ref callListStruct callItem)
		{
			CalculateItemsNextScheduledCallTime(ref callItem);
			//
			// Put call back in the list and clear flags.
			//
			callItem.callOutIsBeingCalled = false;
			// Note - there will be no retry items queued for this call if we've reached this 
			// call call, so it is ok to clear the retry count.
			callItem.callOutRetryCount = 0;
			callOutList.UpdateCallItem(callItem);
		}

		public void RemoveItemIsBeingCalledFlag(ref callListStruct callItem)
		{
			callItem.callOutIsBeingCalled = false;
			// Note - if there are retry items queued for this call, then the retry count needs to be
			// reset in order that the retries can go ahead as planned, so it is ok to clear the retry count.
			callItem.callOutRetryCount = 0;
			callOutList.UpdateCallItem(callItem);
		}

		/// <summary>
		/// Called after a failed call; the first failure retries after retryCallFrequencySeconds,
		/// and reaching maxRetries schedules the normal call instead, which also resets the count
		/// to zero.
		/// </summary>
		public void PutItemUpdateRetryCallTime(ref callListStruct callItem)
		{
			callItem.callOutRetryCount++;
			// Despite the name this value is in ticks, which is why the retry interval is scaled
			// by tickSecond before adding.
			long currentTimeSeconds = TimeCoversionsLocal.GetCurrentLoggingTimeTicks();
			if (callItem.callOutRetryCount == maxRetries)
			{
				// No point it having a second retry, so schedule the next normal call. 
				PutItemUpdateScheduledCallTime(ref callItem);
			}
			else
			{
				// This is a first retry, so schedule a retry soon.
				callItem.callOutNextCallTimeTicks = currentTimeSeconds + retryCallFrequencySeconds * TimeCoversions.tickSecond;
			}
			//
			// Put call back in the list and clear isBeginCalled flag.
			//
			callItem.callOutIsBeingCalled = false;
			callOutList.UpdateCallItem(callItem);
		}

	}
}
