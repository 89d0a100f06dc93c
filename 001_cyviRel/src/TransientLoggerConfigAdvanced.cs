/*
 * Builds a six-column parameter list in a ListViewEx from a ValbeLia header, keeps the header in
 * step with what the user edits, and packs the ticked groups into one upload buffer. The list has
 * identity, time and channel calibration sections, plus a display section when the logger has a
 * display, and each section carries its own upload check cell. The cell references the list
 * returns are kept in fields, and in arrays indexed by channel or display line, so the user-event
 * handler can find which cell changed, tick the matching upload check and copy display choices
 * into the header. CreateGCRLoggerParametersListAdvanced must run before the event handler or the
 * upload, because it sets channelCount and allocates those arrays. DoGCRAdvancedUpload first
 * writes the edited cell values back into the header, then appends byte arrays for each ticked
 * group and each selected file under one running checksum, and sends the result either as a GPRS
 * FTP file or through a serial comms dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using serialComms;
using ConfigurationStore;

using valbeLia;
using CustomListView;
using WordFiles;
using timeConvert;
using loggercomms;
using formcomms;
using UnitStore;

namespace cyviRel
{
   /// <summary>
   /// Builds the advanced settings list for a talvovik, keeps the header in step with edits,
   /// and packs the checked groups into an upload packet.
   /// </summary>
   public class TransientLoggerConfigAdvanced
   {
      /// <summary>
      /// List view that every cell is created in and read back from by its cell reference; it is
      /// set once in the constructor and used by every method.
      /// </summary>
      private ListViewEx listViewExAdvancedModeConfig = null;
      /// <summary>
      /// Settings source and target for every group; the two-argument
      /// CreateGCRLoggerParametersListAdvanced replaces it, so later edits and uploads act on
      /// whichever header was last used to build the list.
      /// </summary>
      private ValbeLia header = null;

      // these are field dependednt on the ioarraycount which should never change    
      private int channelCount = 0;
      /// <summary>
      /// Built together in CreateGCRLoggerParametersListAdvanced; each string sits at the same
      /// index as the logging mode value it names.
      /// </summary>
      private string[] loggingModeStringsAnalogue = null;
      private int[] loggingModeValuesAnalogue = null;
      private string[] loggingModeStringsDigital = null;
      private int[] loggingModeValuesDigital = null;

      // these are tracker's for the columns positions in the configuration list
      // set by both controls.
      private long cellAdvancedModeIdentityCommentUpload = 0;
      /// <summary>
      /// Cell holding the identity text, which is copied into the header by
      /// UpdateGCRHeaderFromAdvancedList.
      /// </summary>
      private long cellAdvancedModeIdentity = 0;
      /// <summary>
      /// Button cell that opens the scratch pad dialog; its text is the header's display form of
      /// the scratch pad, not the raw string.
      /// </summary>
      private long cellAdvancedModeScratchPadButton = 0;
      
      /// <summary>
      /// Upload check of the time group; SetTimeUploadCheck lets outside code tick it, and the real
      /// time is sent only when it is ticked and the upload is not gprsftp.
      /// </summary>
      private long cellAdvancedModeTimeUpload = 0;

      /// <summary>
      /// Upload check of the channel group; it is assigned only when the header has at least one
      /// digital or 4-20 mA channel, otherwise it keeps its earlier value.
      /// </summary>
      private long cellAdvancedModeChannelUpload = 0;
      /// <summary>
      /// Per-channel cell references indexed by hardware channel number; an entry stays -1 when no
      /// cell of that kind was created for the channel.
      /// </summary>
      private long[] cellAdvancedModeDigitalChannelCal = null;
      private long[] cellAdvancedModeTotalizer = null;
      
      /// <summary>
      /// Per-channel cells for 4-20 mA calibration (engineering-unit range, sensor, raw range and
      /// units); they are allocated only when a digital or 4-20 mA channel exists.
      /// </summary>
      private long[] cellAdvancedModeChannelCalmAmVEngUnitsLow = null;
      private long[] cellAdvancedModeChannelCalmAmVEngUnitsHigh = null;
      private long[] cellAdvancedModeChannelSensor = null;
      private long[] cellAdvancedModeChannelCalmAmVRawLow = null;
      private long[] cellAdvancedModeChannelCalmAmVRawHigh = null;
      private long[] cellAdvancedModeChannelCalmAmVUnits = null;

      /// <summary>
      /// Upload check of the display group, created only when the logger has a display.
      /// </summary>
      private long cellAdvancedModeDisplayUpload = 0;
      
      /// <summary>
      /// Eight-entry arrays, one entry per display line; entry i of each array refers to a cell on
      /// the same display row, so the event handler and HideDisabledDisplayItems can index them all
      /// with one line number.
      /// </summary>
      private long[] cellAdvancedModeDisplay1ChannelCombos = null;
      private long[] cellAdvancedModeDisplay1ModeCombos = null;
      private long[] cellAdvancedModeDisplay2ChannelCombos = null;
      private long[] cellAdvancedModeDisplay2ModeCombos = null;
      /// <summary>
      /// Prompt cell between the left and right halves of each display line; it is made
      /// non-editable and only ever masked or unmasked along with its row.
      /// </summary>
      private long[] cellAdvancedModeDisplay2RightPrompt = null;

      /// <summary>
      /// Form that is notified after a GPRS FTP write or a successful serial upload.
      /// </summary>
      private Form1 parentForm = null;

      /// <summary>
      /// Stores the references only; the list stays empty and the cell arrays stay null until
      /// CreateGCRLoggerParametersListAdvanced runs.
      /// </summary>
      public TransientLoggerConfigAdvanced(Form1 parent, ref ListViewEx configListView, ref ValbeLia configHeader)
      {
         listViewExAdvancedModeConfig = configListView;
         this.parentForm = parent;
         this.header = configHeader;
      }

      /// <summary>
      /// Maps a logging mode to its localised label through Words; any value outside the ten listed
      /// modes gets one shared fallback text, so every value the header reports still gets a label.
      /// </summary>
      public string GetLoggingModeText(valbeLia.LoggingModes loggingMode)
      {
         string loggingModeText;
         switch (loggingMode)
         {
            case valbeLia.LoggingModes.Cumulative:
               loggingModeText = Words.GetText(163);
               break;
            case valbeLia.LoggingModes.Event:
               loggingModeText = Words.GetText(486);
               break;
            case valbeLia.LoggingModes.Instantaneous:
               loggingModeText = Words.GetText(165);
               break;
            case valbeLia.LoggingModes.Maximum:
               loggingModeText = Words.GetText(166);
               break;
            case valbeLia.LoggingModes.Minimum:
               loggingModeText = Words.GetText(167);
               break;
            case valbeLia.LoggingModes.MaximumCount:
               loggingModeText = Words.GetText(305);
               break;
            case valbeLia.LoggingModes.MinimumCount:
               loggingModeText = Words.GetText(306);
               break;
            case valbeLia.LoggingModes.MaximumEvent:
               loggingModeText = Words.GetText(307);
               break;
            case valbeLia.LoggingModes.MinimumEvent:
               loggingModeText = Words.GetText(308);
               break;
            case valbeLia.LoggingModes.Average:
               loggingModeText = Words.GetText(168);
               break;
            default:
               loggingModeText = Words.GetText(309);
               break;
         }

         return loggingModeText;
      }

      /// <summary>
      /// Handler for a user edit in the list; it compares the changed cell with every stored
      /// reference, ticks the upload check of the group the cell belongs to, and for display cells
      /// also rebuilds the dependent mode lists and writes the selections into the header. More
      /// than one branch can run for a single event.
      /// </summary>
      public void TransientLoggerConfigAdvancedUserEvent(Object sender, EventArgs e)
      {
         // Reference of the cell the user just changed; every comparison below is made against
         // this value.
         long sourceCell = listViewExAdvancedModeConfig.GetUserEventCellItemReference();
         int i;

         string str;

         // if one of them have changed, then do somework
         if (sourceCell == cellAdvancedModeIdentity)
         {
            // An identity text edit ticks the identity upload check so the new text goes out with
            // the next upload.
            listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeIdentityCommentUpload, true);
         }
         else if (sourceCell == cellAdvancedModeTimeUpload)
         {
            listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeTimeUpload, true);
         }
         else if (sourceCell == cellAdvancedModeScratchPadButton)
         {
            // The scratch pad is edited in a modal dialog seeded with the header's current text;
            // the header and the button text change only when the dialog returns OK.
            string temporaryScratchPad = header.GetScratchPadString();
            ScratchpadForm temporaryScratchpadForm = new ScratchpadForm(Words.GetText(265), Words.GetText(393), temporaryScratchPad, 128);

            if (temporaryScratchpadForm.ShowDialog() == DialogResult.OK)
            {
               temporaryScratchPad = temporaryScratchpadForm.GetScratchPadString();
               header.SetScratchPadString(temporaryScratchPad);
               // The button shows the header's display form of the scratch pad, so the raw string
               // is converted before it is put into the cell.
               temporaryScratchPad = header.CreateScratchPadDisplayString(temporaryScratchPad);
               listViewExAdvancedModeConfig.SetCellText(cellAdvancedModeScratchPadButton, temporaryScratchPad);
               listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeIdentityCommentUpload, true);
            }
            // Editing controls are hidden whether or not the dialog was accepted.
            listViewExAdvancedModeConfig.HideControls();
         }
         // Any change to one of a channel's calibration cells ticks the single channel upload
         // check; channels without a given cell hold -1 in that slot.
         for (i = 0; i < channelCount; i++)
         {           
            // Null tests cover the case where the channel arrays were never allocated, for example
            // before the list has been built.
            if ((cellAdvancedModeDigitalChannelCal != null) && (cellAdvancedModeTotalizer!= null))
            {
               if (sourceCell == cellAdvancedModeDigitalChannelCal[i]
                 || sourceCell == cellAdvancedModeTotalizer[i]
                  )
               {
                  listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeChannelUpload, true);
               }
            }
            if ((cellAdvancedModeChannelCalmAmVEngUnitsLow != null)
               && (cellAdvancedModeChannelCalmAmVEngUnitsHigh != null)
               && (cellAdvancedModeChannelSensor != null))
            {
               if (sourceCell == cellAdvancedModeChannelCalmAmVEngUnitsLow[i]
                  || sourceCell == cellAdvancedModeChannelCalmAmVEngUnitsHigh[i]
                  || sourceCell == cellAdvancedModeChannelSensor[i]
                  || sourceCell == cellAdvancedModeChannelCalmAmVRawLow[i]
                  || sourceCell == cellAdvancedModeChannelCalmAmVRawHigh[i]
                  || sourceCell == cellAdvancedModeChannelCalmAmVUnits[i]
                  )
               {
                  listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeChannelUpload, true);
               }
            }
         }
         // Display cells exist only when the logger has a display, because
         // CreateAdvancedModeConfigDisplayGroup runs under the same test; the display arrays are
         // null otherwise.
         if(header.LoggerHasDisplay() == true)
         {
            valbeLia.HardwareChannelType channelType = default(valbeLia.HardwareChannelType);
            int j;
            int leftChannel;
            int rightChannel;
            int leftMode;
            int rightMode;

            // For the display line whose cell changed, all four combo selections are copied into
            // the header first so that the getters below return the new values.
            for (i = 0; i < cellAdvancedModeDisplay1ChannelCombos.Length; i++)
            {
               if (sourceCell == cellAdvancedModeDisplay1ChannelCombos[i]
                  || sourceCell == cellAdvancedModeDisplay2ChannelCombos[i]
                  || sourceCell == cellAdvancedModeDisplay1ModeCombos[i]
                  || sourceCell == cellAdvancedModeDisplay2ModeCombos[i]
                  )
               {
                  listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeDisplayUpload, true);

                  //get the revised selections from the combos, step through pressing the combo channel to the header
                  listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ChannelCombos[i], out str, out j);
                  header.SetDisplayChannelLeft(i, (byte)j);
                  
                  listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ChannelCombos[i], out str, out j);
                  header.SetDisplayChannelRight(i, (byte)j);
                  
                  listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ModeCombos[i], out str, out j);
                  header.SetDisplayModeLeft(i, (byte)j);
                  
                  listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ModeCombos[i], out str, out j);
                  header.SetDisplayModeRight(i, (byte)j);

                  // now update left and right modes according to new  channel accordingly
                  leftChannel = header.GetDisplayChannelLeft(i);
                  rightChannel = header.GetDisplayChannelRight(i);
                  leftMode = header.GetDisplayModeLeft(i);
                  rightMode = header.GetDisplayModeRight(i);

                  // When the left channel changes, the left mode list is rebuilt to match that
                  // channel's type. Pressure channels get the pressure list and all others get the
                  // flow list.
                  if (sourceCell == cellAdvancedModeDisplay1ChannelCombos[i])
                  {
                     header.GetHardwareChannelType(leftChannel, out channelType);
                     if (channelType == valbeLia.HardwareChannelType.Pressure)
                     {
                        UpdateAdvancedDisplayLeftPressureChannelModeCombo(cellAdvancedModeDisplay1ModeCombos[i], leftMode);
                     }
                     else
                     {
                        UpdateAdvancedDisplayLeftFlowChannelModeCombo(cellAdvancedModeDisplay1ModeCombos[i], leftMode);
                     }
                  }

                  // The right mode list depends on the right channel's type and on the left mode,
                  // so it is rebuilt when either of them changes; masking is then checked again
                  // because a new left mode can switch a line on or off.
                  if ((sourceCell == cellAdvancedModeDisplay2ChannelCombos[i]) || (sourceCell == cellAdvancedModeDisplay1ModeCombos[i]))
                  { 
                     header.GetHardwareChannelType(rightChannel, out channelType);
                     if (channelType == valbeLia.HardwareChannelType.Pressure)
                     {
                        UpdateAdvancedDisplayRightPressureChannelModeCombo(cellAdvancedModeDisplay2ModeCombos[i], rightMode, leftMode);
                     }
                     else
                     {
                        UpdateAdvancedDisplayRightFlowChannelModeCombo(cellAdvancedModeDisplay2ModeCombos[i], rightMode, leftMode);
                     }
                     HideDisabledDisplayItems();
                  } 
               }
            }

            // After any event, the four combos of every display line are copied into the header
            // again, so a selection changed by a rebuilt combo above is reflected in the header as
            // well.
            for (int q = 0; q < cellAdvancedModeDisplay1ChannelCombos.Length; q++)
            {
               listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ChannelCombos[q], out str, out i);
               header.SetDisplayChannelLeft(q, (byte)i);
               
               listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ChannelCombos[q], out str, out i);
               header.SetDisplayChannelRight(q, (byte)i);

               listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ModeCombos[q], out str, out i);
               header.SetDisplayModeLeft(q, (byte)i);
               
               listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ModeCombos[q], out str, out i);
               header.SetDisplayModeRight(q, (byte)i);
            }
         }
      }

      /// <summary>
      /// Ticks the time upload check so the logger clock is included in the next upload.
      /// </summary>
      public void SetTimeUploadCheck()
      {
         listViewExAdvancedModeConfig.UpdateCellCheck(cellAdvancedModeTimeUpload, true);
      }

      /// <summary>
      /// Copies edited cell values back into the header; DoGCRAdvancedUpload calls it before
      /// packing, because every uploaded byte array is produced from the header. Decimal cells show
      /// values with three decimals, while the header holds them as integer thousandths.
      /// </summary>
      private void UpdateGCRHeaderFromAdvancedList()
      {
         string str;
         listViewExAdvancedModeConfig.GetCellText(cellAdvancedModeIdentity, out str);
         header.SetIdentityString(str);

         // Channel cells exist only when there is a digital or 4-20 mA channel, which is the same
         // test used when the group is built.
         if ((header.GetDigitalChannelCount() > 0) || header.Get420mAChannelCount() > 0)
         {
            int index;
            double dbl;
            uint tmp;
            valbeLia.HardwareChannelType channelType = default(valbeLia.HardwareChannelType);

            for (int i = 0; i < channelCount; i++)
            {
               // Channel types other than Digital and mA420 match no case and are left unchanged
               // in the header.
               header.GetHardwareChannelType(i, out channelType);
               switch (channelType)
               {
                  case valbeLia.HardwareChannelType.Digital:
                     // Units per pulse are stored in thousandths and the meter reading is turned
                     // back into a pulse count. Example: a cell value of 2.5 gives tmp 2500; a
                     // totalizer of 10 gives 10 × 1000 = 10000, then 10000 / 2500 = 4, then 4 ×
                     // 1000 = 4000 pulses. This is the inverse of the display calculation in
                     // CreateAdvancedModeConfigChannelCalibrationGroup.
                     listViewExAdvancedModeConfig.GetCellDecimal(cellAdvancedModeDigitalChannelCal[i], out dbl);
                     tmp = (uint)(dbl * 1000.0);
                     header.SetHardwareChannelUnitsPulse(i, tmp);
                     listViewExAdvancedModeConfig.GetCellDecimal(cellAdvancedModeTotalizer[i], out dbl);
                     // at this point, the meter is in engy units
                     dbl *= 1000.0;
                     dbl /= (double)tmp;
                     dbl *= 1000.0;
                     long lng = (long)dbl;
                     header.SetHardwareChannelMeterPulses(i, lng);
                     break;

                  case valbeLia.HardwareChannelType.mA420:
                     // The engineering-unit range is scaled to thousandths, for example 12.345
                     // becomes 12345, while the raw range below is stored unscaled; the units and
                     // sensor cells give their selected values, not their text.
                     listViewExAdvancedModeConfig.GetCellDecimal(cellAdvancedModeChannelCalmAmVEngUnitsLow[i], out dbl);
                     int tmp1 = (int)(dbl * 1000.0);
                     listViewExAdvancedModeConfig.GetCellDecimal(cellAdvancedModeChannelCalmAmVEngUnitsHigh[i], out dbl);
                     int tmp2 = (int)(dbl * 1000.0);
                     header.SetHardwareChannelmAmVEngUnitsRange(i, tmp1, tmp2);
                     listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeChannelCalmAmVUnits[i], out str, out index);
                     header.SetHardwareChannelmAmVEngUnits(i, (ushort)index);
                     
                     // The raw low and high values are read as whole numbers and narrowed to int
                     // before being stored as the raw range.
                     listViewExAdvancedModeConfig.GetCellNumber(cellAdvancedModeChannelCalmAmVRawLow[i], out lng);
                     tmp1 = (int)lng;
                     listViewExAdvancedModeConfig.GetCellNumber(cellAdvancedModeChannelCalmAmVRawHigh[i], out lng);
                     tmp2 = (int)lng;
                     header.SetHardwareChannelmARawRange(i, tmp1, tmp2);
                     listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeChannelSensor[i], out str, out index);
                     header.SetHardwareChannelSensor(i, (byte)index);
                     break;
               }
            }
         }


         // now do display all lines
         if (header.LoggerHasDisplay() == true)
         {
            int j;

            for (int i = 0; i < cellAdvancedModeDisplay1ChannelCombos.Length; i++)
            {
               listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ChannelCombos[i], out str, out j);
               header.SetDisplayChannelLeft(i, (byte)j);

               listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ChannelCombos[i], out str, out j);
               header.SetDisplayChannelRight(i, (byte)j);

               listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay1ModeCombos[i], out str, out j);
               header.SetDisplayModeLeft(i, (byte)j);

               listViewExAdvancedModeConfig.GetCellComboText(cellAdvancedModeDisplay2ModeCombos[i], out str, out j);
               header.SetDisplayModeRight(i, (byte)j);
            }
         }
      }


      /// <summary>
      /// Rebuilds the list from the header already held.
      /// </summary>
      public void CreateGCRLoggerParametersListAdvanced(bool isCurrentDownloadHeader)
      {
         CreateGCRLoggerParametersListAdvanced(header, isCurrentDownloadHeader);
      }

      /// <summary>
      /// Rebuilds the whole list. It replaces the stored header, builds the logging-mode label
      /// arrays, clears the list, adds the columns, sets channelCount and then creates the groups
      /// in list order.
      /// </summary>
      public void CreateGCRLoggerParametersListAdvanced(ValbeLia configHeader, bool isCurrentDownloadHeader)
      {
         header = configHeader;
         loggingModeValuesDigital = header.GetLoggingModeValuesDigital();
         loggingModeValuesAnalogue = header.GetLoggingModeValuesAnalogue();

         // Each logging mode value gets its label at the same index; for example, three digital
         // values give three strings.
         loggingModeStringsDigital = new string[loggingModeValuesDigital.Length];
         for (int i = 0; i < loggingModeValuesDigital.Length; i++)
         {
            loggingModeStringsDigital[i] = GetLoggingModeText((valbeLia.LoggingModes)loggingModeValuesDigital[i]);
         }

         loggingModeStringsAnalogue = new string[loggingModeValuesAnalogue.Length];
         for (int i = 0; i < loggingModeValuesAnalogue.Length; i++)
         {
            loggingModeStringsAnalogue[i] = GetLoggingModeText((valbeLia.LoggingModes)loggingModeValuesAnalogue[i]);
         }

         listViewExAdvancedModeConfig.ClearAllItems();
         listViewExAdvancedModeConfig.GridLines = false;

         // setup the headings
         listViewExAdvancedModeConfig.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
         listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
         listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
         listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
         listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);
         listViewExAdvancedModeConfig.Columns.Add("Value", 100, HorizontalAlignment.Left);

         // channelCount must be set before the groups are created, because the channel and display
         // groups size their arrays and channel lists from it.
         channelCount = header.GetLoggerHardwareChannelHeaderCount(); 

         CreateAdvancedModeConfigIdentityGroup();
         CreateAdvancedModeConfigTimeGroup(isCurrentDownloadHeader);
         CreateAdvancedModeConfigChannelCalibrationGroup();

         // The display group and its cell arrays are created only for loggers with a display;
         // every later display step checks the same condition.
         if(header.LoggerHasDisplay() == true)
         {
            CreateAdvancedModeConfigDisplayGroup();
         }
      }

      /// <summary>
      /// Identity group: a separator row with an unticked, non-printable upload check, a row for
      /// the identity text, a row for the scratch pad button, and a blank row that closes the
      /// group.
      /// </summary>
      private void CreateAdvancedModeConfigIdentityGroup()
      { 
         ListViewItem item1;
         item1 = listViewExAdvancedModeConfig.CreateListSeperatorItem(Words.GetText(71), 2);
         listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref item1, 3);
         // Each group's upload check starts unticked, so a group is sent only after the user edits
         // it or ticks it.
         cellAdvancedModeIdentityCommentUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref item1, Words.GetText(72), false, 1, "Check to upload these parameters");
         listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModeIdentityCommentUpload, false);
         item1 = listViewExAdvancedModeConfig.CreateListItem(Words.GetTextPrompt(73));
         cellAdvancedModeIdentity = listViewExAdvancedModeConfig.CreateListFolderSubItem(ref item1, header.GetIdentityString(), 64, 4, "");
          
         item1 = listViewExAdvancedModeConfig.CreateListItem(Words.GetTextPrompt(265));
         string tmp = header.GetScratchPadString();
         tmp = header.CreateScratchPadDisplayString(tmp);
         cellAdvancedModeScratchPadButton = listViewExAdvancedModeConfig.CreateListButtonSubItem(ref item1, tmp, 5, "");

         listViewExAdvancedModeConfig.CreateListItem("");
      }

      /// <summary>
      /// Time group: shows the header's real time as a time string and a long date string; when the
      /// list is built from the current download header, it also shows the clock error if it lies
      /// outside the range -300 to 300.
      /// </summary>
      private void CreateAdvancedModeConfigTimeGroup(bool isCurrentDownloadHeader)
      {
         ListViewItem item1;
         int[] timeArray = new int[6];

         item1 = listViewExAdvancedModeConfig.CreateListSeperatorItem(Words.GetText(189), 2);
         listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref item1, 3);
         cellAdvancedModeTimeUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref item1, Words.GetText(72), false, 1, "Check to upload these parameters");
         listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModeTimeUpload, false);


         item1 = listViewExAdvancedModeConfig.CreateListItem(Words.GetTextPrompt(175));

         // for this display these are displayed in local time
         header.GetRealTime(out timeArray);
         // The six-part real time from the header is turned into ticks once, and both display
         // strings are formatted from those ticks.
         long ticks = TimeCoversions.TimeDateToTicks(timeArray[0], timeArray[1], timeArray[2], timeArray[3], timeArray[4], timeArray[5]);

         string stringTmp1;
         TimeCoversions.TicksToLongDateString(ticks, out stringTmp1);
         string stringTmp2;
         TimeCoversions.TicksToTimeString(ticks, out stringTmp2, true, false, true);
         listViewExAdvancedModeConfig.CreateListSubItem(ref item1, stringTmp2);
         listViewExAdvancedModeConfig.CreateListSubItem(ref item1, stringTmp1);

         long tmp;


         // should never be the case where a time is invalid coming from the logger...
         tmp = header.GetRealTimeError();
         if (isCurrentDownloadHeader == true)
         {
            // The limits are inclusive: an error of 300 or -300 is shown, while 299 or -299 adds
            // nothing.
            if ((tmp >= 300) || (tmp <= -300))
            {
               listViewExAdvancedModeConfig.CreateListSubItem(ref item1, Words.GetTextPrompt(181));
               listViewExAdvancedModeConfig.CreateListSubItem(ref item1, tmp.ToString());
            }
         }
         listViewExAdvancedModeConfig.CreateListItem("");
      }

      /// <summary>
      /// Channel calibration group: the digital and totalizer arrays are allocated and filled with
      /// -1 even when no group is built, so the event handler's per-channel loop still has arrays
      /// of channelCount length to compare against.
      /// </summary>
      private void CreateAdvancedModeConfigChannelCalibrationGroup()
      {
         ListViewItem item2;
         string scratch1;
         int scratchInt1;
         int scratchInt2;

         channelCount = header.GetLoggerHardwareChannelHeaderCount();

         cellAdvancedModeDigitalChannelCal = new long[channelCount];
         cellAdvancedModeTotalizer = new long[channelCount];
         for (int i = 0; i < channelCount; i++)
         {
            cellAdvancedModeDigitalChannelCal[i] = -1;
            cellAdvancedModeTotalizer[i] = -1;
         }

         // The group, with its upload check and per-channel rows, is built only when the header
         // reports at least one digital or 4-20 mA channel.
         if ((header.GetDigitalChannelCount()  > 0) || header.Get420mAChannelCount() > 0)
         {
            // label
            item2 = listViewExAdvancedModeConfig.CreateListSeperatorItem(Words.GetText(173), 2);
            listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref item2, 3);
            cellAdvancedModeChannelUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref item2, Words.GetText(72), false, 1, "Check to upload these parameters");
            listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModeChannelUpload, false);

            channelCount = header.GetLoggerHardwareChannelHeaderCount();

            // All per-channel arrays are allocated again at full channelCount so that they can be
            // indexed directly by hardware channel number.
            cellAdvancedModeDigitalChannelCal = new long[channelCount];
            cellAdvancedModeTotalizer = new long[channelCount];

            cellAdvancedModeChannelCalmAmVEngUnitsLow = new long[channelCount];
            cellAdvancedModeChannelCalmAmVEngUnitsHigh = new long[channelCount];
            cellAdvancedModeChannelSensor = new long[channelCount];
            cellAdvancedModeChannelCalmAmVRawLow = new long[channelCount];
            cellAdvancedModeChannelCalmAmVRawHigh = new long[channelCount];
            cellAdvancedModeChannelCalmAmVUnits = new long[channelCount];

            long tmpLong = 0;
            uint unitsPulse;
            double tmpDouble;
            int i;
            double min;
            double max;
            UnitStore.Units.sensorTypeStruct sensorTypeStruct = default(UnitStore.Units.sensorTypeStruct);

            // The sensor names and codes from the Units singleton become parallel lists for every
            // sensor combo; each combo preselects the header's sensor byte for its channel.
            int sensorTypes = UnitStore.Units.GetInstance().GetSensorTypeCount();
            string[] sensorTypeStrings = new string[sensorTypes];
            int[] sensorTypeValues = new int[sensorTypes];

            for (i = 0; i < sensorTypes; i++)
            {
               UnitStore.Units.GetInstance().GetSensorType(i, out sensorTypeStruct);
               sensorTypeStrings[i] = sensorTypeStruct.sensorTypeName;
               sensorTypeValues[i] = sensorTypeStruct.sensorTypeCode;
            }

            valbeLia.HardwareChannelType channelType = default(valbeLia.HardwareChannelType);
            byte sensor;

            for (int loop = 0; loop < channelCount; loop++)
            {
               header.GetHardwareChannelType(loop, out channelType);
               // Every slot is reset to -1 first, so only the cells actually created for the
               // channel's type hold real references.
               cellAdvancedModeDigitalChannelCal[loop] = -1;
               cellAdvancedModeTotalizer[loop] = -1;
               cellAdvancedModeChannelCalmAmVEngUnitsLow[loop] = -1;
               cellAdvancedModeChannelCalmAmVEngUnitsHigh[loop] = -1;
               cellAdvancedModeChannelSensor[loop] = -1;
               cellAdvancedModeChannelCalmAmVRawLow[loop] = -1;
               cellAdvancedModeChannelCalmAmVRawHigh[loop] = -1;
               cellAdvancedModeChannelCalmAmVUnits[loop] = -1;

               header.GetHardwareChannelSensor(loop, out sensor);
         
               switch (channelType)
               {
                  // Digital row: a read-only sensor combo, the units per pulse (header thousandths
                  // / 1000, limited to -10000 to 10000) and the meter reading.
                  case valbeLia.HardwareChannelType.Digital:
                     scratch1 = Words.GetTextD(83, loop + 1);
                     scratch1 += " - ";
                     scratch1 += Words.GetTextPrompt(116);           
                     item2 = listViewExAdvancedModeConfig.CreateListItem(scratch1);
                     cellAdvancedModeChannelSensor[loop] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref item2, sensorTypeStrings, sensorTypeValues, sensor);
                     listViewExAdvancedModeConfig.MakeCellEditable(cellAdvancedModeChannelSensor[loop], false);

                     min = -10000;
                     max = 10000;

                     header.GetHardwareChannelUnitsPulse(loop, out unitsPulse);
                     tmpDouble = unitsPulse;
                     tmpDouble /= 1000.0;
                     listViewExAdvancedModeConfig.CreateListSubItem(ref item2, Words.GetTextPrompt(176));

                     cellAdvancedModeDigitalChannelCal[loop] = listViewExAdvancedModeConfig.CreateListDecimalSubItem(ref item2, tmpDouble, min, max, "", 1, "");

                     listViewExAdvancedModeConfig.CreateListSubItem(ref item2, Words.GetTextPrompt(178), 1);
                    
                     // Meter reading = pulses × units per pulse / 1,000,000. Example: 4000 pulses
                     // and 2500 give 10,000,000 / 1,000,000 = 10, shown with the format
                     // 000000000.0000 within the range 0 to 999999999.
                     header.GetHardwareChannelMeterPulses(loop, out tmpLong);
                     tmpDouble = tmpLong;
                     tmpDouble *= unitsPulse;
                     tmpDouble /= 1000.0;
                     tmpDouble /= 1000.0;
                     cellAdvancedModeTotalizer[loop] = listViewExAdvancedModeConfig.CreateListDecimalSubItem(ref item2, tmpDouble, 0, 999999999.0, "000000000.0000", 1, "");
                     listViewExAdvancedModeConfig.UpdateCellDecimalColor(cellAdvancedModeTotalizer[loop], Color.Black, Color.Red);
                     break;

                  // 4-20 mA channels use two rows: the first holds an editable sensor combo and
                  // the raw low and high values in the range -10000 to 10000; the second holds the
                  // units cell and the engineering-unit low and high values.
                  case valbeLia.HardwareChannelType.mA420:
                     min = -10000;
                     max = 10000;

                     scratch1 = Words.GetTextD(83, loop + 1);
                     scratch1 += " - ";
                     scratch1 += Words.GetTextPrompt(117);
                     item2 = listViewExAdvancedModeConfig.CreateListItem(scratch1);
                     
                     cellAdvancedModeChannelSensor[loop] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref item2, sensorTypeStrings, sensorTypeValues, sensor);
                     header.GetHardwareChannelmARawRange(loop, out scratchInt1, out scratchInt2);
                     listViewExAdvancedModeConfig.CreateListSubItem(ref item2, Words.GetTextPrompt(484));
                     cellAdvancedModeChannelCalmAmVRawLow[loop] = listViewExAdvancedModeConfig.CreateListNumericSubItem(ref item2, scratchInt1, (long)min, (long)max, "", 1, "");
                     listViewExAdvancedModeConfig.CreateListSubItem(ref item2, Words.GetTextPrompt(483));
                     cellAdvancedModeChannelCalmAmVRawHigh[loop] = listViewExAdvancedModeConfig.CreateListNumericSubItem(ref item2, scratchInt2, (long)min, (long)max, "", 1, "");

                     item2 = listViewExAdvancedModeConfig.CreateListItem("");

                     ushort units = 0;
                     cellAdvancedModeChannelCalmAmVUnits[loop] = listViewExAdvancedModeConfig.CreateListPromptSubItem(ref item2, "units combo", 1, "");

                     header.GetHardwareChannelmAmVEngUnitsRange(loop, out scratchInt1, out scratchInt2);
                     header.GetHardwareChannelmAmVEngUnits(loop, out units);

                     // The engineering-unit range is stored in thousandths; for example 12345 is
                     // shown as 12.345 with the format 0.000.
                     tmpDouble = scratchInt1;
                     tmpDouble /= 1000.0;
                     listViewExAdvancedModeConfig.CreateListSubItem(ref item2, Words.GetTextPrompt(234));
                     cellAdvancedModeChannelCalmAmVEngUnitsLow[loop] = listViewExAdvancedModeConfig.CreateListDecimalSubItem(ref item2, tmpDouble, min, max, "0.000", 1, "");

                     tmpDouble = scratchInt2;
                     tmpDouble /= 1000.0;
                     listViewExAdvancedModeConfig.CreateListSubItem(ref item2, Words.GetTextPrompt(235));
                     cellAdvancedModeChannelCalmAmVEngUnitsHigh[loop] = listViewExAdvancedModeConfig.CreateListDecimalSubItem(ref item2, tmpDouble, min, max, "0.000", 1, "");
                     break;
               }
            }
            listViewExAdvancedModeConfig.CreateListItem("");
         }
      }

      /// <summary>
      /// Display group: eight rows, each with a left channel combo, a left mode combo, a prompt, a
      /// right channel combo and a right mode combo, preselected from the header.
      /// </summary>
      private void CreateAdvancedModeConfigDisplayGroup()
      {
         ListViewItem item1;

         item1 = listViewExAdvancedModeConfig.CreateListSeperatorItem(Words.GetText(208), 2);
         listViewExAdvancedModeConfig.CreateListSeperatorItemSpacers(ref item1, 3);
         cellAdvancedModeDisplayUpload = listViewExAdvancedModeConfig.CreateListSeperatorCheckItem(ref item1, Words.GetText(72), false, 1, "Check to upload these parameters");
         listViewExAdvancedModeConfig.MakeCellPrintable(cellAdvancedModeDisplayUpload, false);
       
         // eight of them
         cellAdvancedModeDisplay1ChannelCombos = new long[8];
         cellAdvancedModeDisplay1ModeCombos = new long[8];
         cellAdvancedModeDisplay2ChannelCombos = new long[8];
         cellAdvancedModeDisplay2ModeCombos = new long[8];
         cellAdvancedModeDisplay2RightPrompt = new long[8];
         
         // create the channel list
         string[] channelStrings = new string[channelCount];
         int[] channelValues = new int[channelCount];

         valbeLia.HardwareChannelType channelType = default(valbeLia.HardwareChannelType);
         // The channel combos list every hardware channel with values 0 to channelCount-1, so a
         // selected value is the channel index itself.
         for (int loop = 0; loop < channelCount; loop++)
         {
            header.GetHardwareChannelType(loop, out channelType);
            channelStrings[loop] =  Words.GetTextD(83, loop + 1);
            channelValues[loop] = loop;
         }

         for (int i = 0; i < 8; i++)
         { 
            int left;
            int right;
            byte leftMode;
            byte rightMode;

            // The header's stored channels and modes for this line become the preselected combo
            // entries.
            left = header.GetDisplayChannelLeft(i);
            right = header.GetDisplayChannelRight(i);
            leftMode = header.GetDisplayModeLeft(i);
            rightMode = header.GetDisplayModeRight(i);

            item1 = listViewExAdvancedModeConfig.CreateListItem(Words.GetTextPrompt(209));

            cellAdvancedModeDisplay1ChannelCombos[i] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref item1, channelStrings, channelValues, left, 1, "");
            
            // remember that at this point, we don;t actually know if the channel "left" is an analogue or a digital channel
            header.GetHardwareChannelType(left, out channelType);

            // Pressure channels get the pressure mode list; every other channel type gets the flow
            // list.
            if (channelType == valbeLia.HardwareChannelType.Pressure)
            {
               cellAdvancedModeDisplay1ModeCombos[i] = CreateAdvancedDisplayLeftPressureChannelModeCombo(ref item1, leftMode);
            }
            else 
            {
               cellAdvancedModeDisplay1ModeCombos[i] = CreateAdvancedDisplayLeftFlowChannelModeCombo(ref item1, leftMode);
            }

            cellAdvancedModeDisplay2RightPrompt[i] = listViewExAdvancedModeConfig.CreateListPromptSubItem(ref item1, Words.GetTextPrompt(210), 1, "");
            listViewExAdvancedModeConfig.MakeCellEditable(cellAdvancedModeDisplay2RightPrompt[i], false);

            cellAdvancedModeDisplay2ChannelCombos[i] = listViewExAdvancedModeConfig.CreateListComboSubItem(ref item1, channelStrings, channelValues, right, 1, "Select Right Display Channel");

            // The right mode list is chosen from the right channel's type, and its content also
            // depends on the left mode passed in.
            header.GetHardwareChannelType(right, out channelType);

            if (channelType == valbeLia.HardwareChannelType.Pressure)
            {
               cellAdvancedModeDisplay2ModeCombos[i] = CreateAdvancedDisplayRightPressureChannelModeCombo(ref item1, rightMode, leftMode);
            }
            else
            {
               cellAdvancedModeDisplay2ModeCombos[i] = CreateAdvancedDisplayRightFlowChannelModeCombo(ref item1, rightMode, leftMode);
            }
         }
         listViewExAdvancedModeConfig.CreateListItem("");
         // Masking runs only after all eight rows exist, because it works through the stored cell
         // references of every line.
         HideDisabledDisplayItems();
      }

      private void HideDisabledDisplayItems()
      {
         bool lastOff= false;
         bool scratch = false;

         for (int i = 7; i > 0; i--)
         {
            lastOff = false;

            byte left1 = header.GetDisplayModeLeft(i - 1);
            byte right1= header.GetDisplayModeRight(i - 1);
            // The left mode of the line before is what decides whether an off line is masked or
            // offered for the user to fill in.
            if (left1 == (byte)0)
            {
               lastOff = true;
            }

            byte left2 = header.GetDisplayModeLeft(i);
            byte right2 = header.GetDisplayModeRight(i);
            if (left2 == (byte)0)
            {
               // Both this line and the one before are off, so every cell of this line is masked.
               if (lastOff == true)
               {
                  if (listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ModeCombos[i], true) == false)
                  {
                     scratch = true;
                  }
                  listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ChannelCombos[i], true);
                  listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ModeCombos[i], true);
                  listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ChannelCombos[i], true);
                  listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2RightPrompt[i], true);
                  continue;
               }
           
               // The line before is on, so this off line stays visible and the user can switch it
               // on next.
               if (listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ModeCombos[i], false) == true)
               {
                  scratch = true;
               }
               listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ChannelCombos[i], false);
               listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ModeCombos[i], false);
               listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ChannelCombos[i], false);
               listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2RightPrompt[i], false);
               continue;
            }

            // this line is on, so it and every line before it are shown
            while (i > 0)
            {
               if (listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ModeCombos[i], false) == true)
               {
                  scratch = true;
               }
               listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay1ChannelCombos[i], false);
               listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ModeCombos[i], false);
               listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2ChannelCombos[i], false);
               listViewExAdvancedModeConfig.MaskCell(cellAdvancedModeDisplay2RightPrompt[i], false);
               i--;
            }
            break;
         }

         // Only the MaskCell results for the left mode cells decide whether the list is redrawn.
         if (scratch == true)
         {
            listViewExAdvancedModeConfig.Refresh();
         }        
      }

      /// <summary>
      /// Creates a combo with a single placeholder entry only to get a cell reference, then fills
      /// the real pressure list and selects the mode; the other three creators follow the same
      /// pattern.
      /// </summary>
      private long CreateAdvancedDisplayLeftPressureChannelModeCombo(ref ListViewItem displayItem, int mode)
      {
         string[] displayStrings = new string[1];
         int[] displayValues = new int[1];

         displayStrings[0] = "";
         displayValues[0] = 0;

         long cell = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, displayStrings, displayValues, 0, 1, "Select Display Mode");
         UpdateAdvancedDisplayLeftPressureChannelModeCombo(cell, mode);
         return cell;
      }

      /// <summary>
      /// Pressure left list: off, time, date, text and two engineering-unit modes, with mode as the
      /// selected value.
      /// </summary>
      private void UpdateAdvancedDisplayLeftPressureChannelModeCombo(long cell, int mode)
      {
         const int  tmpLength = 6;
         string[] displayStrings = new string[tmpLength];
         int[] displayValues = new int[tmpLength];

         displayStrings[0] = Words.GetText(111);
         displayValues[0] = (int)valbeLia.LeftDisplayMode.OFF;

         displayStrings[1] = Words.GetText(189);
         displayValues[1] = (int)valbeLia.LeftDisplayMode.TIME;

         displayStrings[2] = Words.GetText(190);
         displayValues[2] = (int)valbeLia.LeftDisplayMode.DATE;

         displayStrings[3] = Words.GetText(211);
         displayValues[3] = (int)valbeLia.LeftDisplayMode.TEXT;

         displayStrings[4] = Words.GetText(167);
         displayValues[4] = (int)valbeLia.LeftDisplayMode.ENGY_UNITS_LARGE_LETTERS;

         displayStrings[5] = Words.GetText(166);
         displayValues[5] = (int)valbeLia.LeftDisplayMode.ENGY_UNITS_TAGLESS;

         listViewExAdvancedModeConfig.UpdateComboBoxItem(cell, displayStrings, displayValues, mode);
      }

      /// <summary>
      /// Placeholder combo first, then the real right-hand list, which depends on the left mode.
      /// </summary>
      private long CreateAdvancedDisplayRightPressureChannelModeCombo(ref ListViewItem displayItem, int mode, int leftMode)
      {
         string[] displayStrings = new string[1];
         int[] displayValues = new int[1];

         displayStrings[0] = "";
         displayValues[0] = 0;

         long cell = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, displayStrings, displayValues, 0, 1, "Select Display Mode");

         // update it
         UpdateAdvancedDisplayRightPressureChannelModeCombo(cell, mode, leftMode);
         return cell;
      }

      /// <summary>
      /// When the left mode is TEXT, the right side may be OFF or TEXT and any other mode becomes
      /// OFF; for any other left mode, only OFF is offered and it is forced. Example: left TEXT
      /// with right TEXT keeps TEXT, while left TIME with right TEXT gives OFF.
      /// </summary>
      private void UpdateAdvancedDisplayRightPressureChannelModeCombo(long cell, int mode, int leftMode)
      {
         string[] displayStrings;
         int[] displayValues;
         if (leftMode == (int)valbeLia.LeftDisplayMode.TEXT)
         {
            // just few modes
            int tmpLength = 2;
            displayStrings = new string[tmpLength];
            displayValues = new int[tmpLength];

            displayStrings[0] = Words.GetText(111);
            displayValues[0] = (int)valbeLia.RightDisplayMode.OFF;

            displayStrings[1] = Words.GetText(211);
            displayValues[1] = (int)valbeLia.RightDisplayMode.TEXT;

            switch (mode)
            {
               case (int)valbeLia.RightDisplayMode.OFF:
               case (int)valbeLia.RightDisplayMode.TEXT:
                  break;

               default:
                  mode = (int)valbeLia.RightDisplayMode.OFF;
                  break;
            }
         }
         else
         {
            const int tmpLength = 1;
            displayStrings = new string[tmpLength];
            displayValues = new int[tmpLength];

            displayStrings[0] = Words.GetText(111);
            displayValues[0] = (int)valbeLia.RightDisplayMode.OFF;

            mode = (int)valbeLia.RightDisplayMode.OFF;
         }
         listViewExAdvancedModeConfig.UpdateComboBoxItem(cell, displayStrings, displayValues, mode);
      }

      /// <summary>
      /// Same placeholder-then-fill pattern, using the flow list for the left mode.
      /// </summary>
      private long CreateAdvancedDisplayLeftFlowChannelModeCombo(ref ListViewItem displayItem, int mode)
      {
         string[] displayStrings = new string[1];
         int[] displayValues = new int[1];

         displayStrings[0] = "";
         displayValues[0] = 0;

         long cell = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, displayStrings, displayValues, 0, 1, "Select Display Mode");
         UpdateAdvancedDisplayLeftFlowChannelModeCombo(cell, mode);
         return cell;
      }

      /// <summary>
      /// Flow left list: off, time, date and text, plus volume, corrected volume, energy and rate
      /// in place of the pressure list's engineering-unit modes.
      /// </summary>
      private void UpdateAdvancedDisplayLeftFlowChannelModeCombo(long cell, int mode)
      {
         const int tmpLength = 8;
         string[] displayStrings = new string[tmpLength];
         int[] displayValues = new int[tmpLength];

         displayStrings[0] = Words.GetText(111);
         displayValues[0] = (int)valbeLia.LeftDisplayMode.OFF;

         displayStrings[1] = Words.GetText(189);
         displayValues[1] = (int)valbeLia.LeftDisplayMode.TIME;

         displayStrings[2] = Words.GetText(190);
         displayValues[2] = (int)valbeLia.LeftDisplayMode.DATE;

         displayStrings[3] = Words.GetText(211);
         displayValues[3] = (int)valbeLia.LeftDisplayMode.TEXT;

         displayStrings[4] = Words.GetText(212);
         displayValues[4] = (int)valbeLia.LeftDisplayMode.VOL;
         displayStrings[5] = Words.GetText(213);
         displayValues[5] = (int)valbeLia.LeftDisplayMode.VOL_CORRECTED;
         displayStrings[6] = Words.GetText(214);
         displayValues[6] = (int)valbeLia.LeftDisplayMode.ENGY;

         displayStrings[7] = Words.GetText(217);
         displayValues[7] = (int)valbeLia.LeftDisplayMode.RATE;

         listViewExAdvancedModeConfig.UpdateComboBoxItem(cell, displayStrings, displayValues, mode);
      }

      /// <summary>
      /// Placeholder combo first, then the flow right-hand list, which depends on the left mode.
      /// </summary>
      private long CreateAdvancedDisplayRightFlowChannelModeCombo(ref ListViewItem displayItem, int mode, int leftMode)
      {
         string[] displayStrings = new string[1];
         int[] displayValues = new int[1];

         displayStrings[0] = "";
         displayValues[0] = 0;

         long cell = listViewExAdvancedModeConfig.CreateListComboSubItem(ref displayItem, displayStrings, displayValues, 0, 1, "Select Display Mode");

         // update it
         UpdateAdvancedDisplayRightFlowChannelModeCombo(cell, mode, leftMode);
         return cell;
      }

      /// <summary>
      /// Follows the same rule as the pressure right-hand list: TEXT or OFF when the left mode is
      /// TEXT, otherwise OFF only.
      /// </summary>
      private void UpdateAdvancedDisplayRightFlowChannelModeCombo(long cell, int mode, int leftMode)
      {
         string[] displayStrings;
         int[] displayValues;
         if (leftMode == (int)valbeLia.LeftDisplayMode.TEXT)
         {
            // just few modes
            int tmpLength = 2;
            displayStrings = new string[tmpLength];
            displayValues = new int[tmpLength];

            displayStrings[0] = Words.GetText(111);
            displayValues[0] = (int)valbeLia.RightDisplayMode.OFF;

            displayStrings[1] = Words.GetText(211);
            displayValues[1] = (int)valbeLia.RightDisplayMode.TEXT;

            switch (mode)
            {
               case (int)valbeLia.RightDisplayMode.OFF:
               case (int)valbeLia.RightDisplayMode.TEXT:
                  break;

               default:
                  mode = (int)valbeLia.RightDisplayMode.OFF;
                  break;
            }
         }
         else
         {
            const int tmpLength = 1;
            displayStrings = new string[tmpLength];
            displayValues = new int[tmpLength];

            displayStrings[0] = Words.GetText(111);
            displayValues[0] = (int)valbeLia.RightDisplayMode.OFF;

            mode = (int)valbeLia.RightDisplayMode.OFF;
         }
         listViewExAdvancedModeConfig.UpdateComboBoxItem(cell, displayStrings, displayValues, mode);
      }

      /// <summary>
      /// Packs the ticked groups and selected files into one buffer and sends it; it returns
      /// whether anything beyond the clock was added. With validateOnly set, the buffer is built
      /// but nothing is sent, and the warning is shown only when nothing was added.
      /// </summary>
      public bool DoGCRAdvancedUpload(uploadTypes uploadType, string telNumber, bool[] fileUploadList, bool validateOnly)
      {
         // The builder's flag is true for every upload type except gprsftp.
         GCRUploadCommandStringBuilder strBuilder = new GCRUploadCommandStringBuilder(!(uploadType == uploadTypes.gprsftp));
         bool dataDownloaded = false;
         byte[] tmpByteArray;
         int arrayCount;
         int checkSum = 0;

         // The header must take in the list's edits before any byte array is made, because every
         // array comes from the header.
         UpdateGCRHeaderFromAdvancedList();

         // arrayCount tracks the current buffer length, and checkSum is carried through every
         // UpdateGCRUploadString call, so the order of the appends below is the order of the data
         // in the packet.
         arrayCount = strBuilder.InitGCRUploadString(out tmpByteArray, 2500);
         byte[] scratchByteStream;

         int recCount = header.GetLoggerDataHeaderCount();
         RestartRequired(fileUploadList);

         bool tmp;
         listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModeTimeUpload, out tmp);
         // The real time is added only for non-gprsftp uploads and only when ticked; it does not
         // set dataDownloaded, so a clock-only selection ends in the warning and nothing is sent.
         if (uploadType != uploadTypes.gprsftp)
         {
            if (tmp == true)
            {
               header.CreateUploadRealTimeByteArray(out scratchByteStream, ConfigurationStore.Configuration.GetInstance().GetLoggerTimeMode());
               strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, scratchByteStream, scratchByteStream.Length, ref checkSum);
            }
         }

         // Identity and scratch pad share one upload check and are always appended together.
         listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModeIdentityCommentUpload, out tmp);
         if (tmp == true)
         {
            header.CreateUploadIdentityByteArray(out scratchByteStream);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, scratchByteStream, scratchByteStream.Length, ref checkSum);

            header.CreateUploadLoggerScratchPadByteArray(out scratchByteStream);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, scratchByteStream, scratchByteStream.Length, ref checkSum);
            dataDownloaded = true;
         }

         valbeLia.HardwareChannelType channelType = default(valbeLia.HardwareChannelType);
         byte j;
         byte[] sensorByteArray = null;
         byte[] unitsPulseByteArray = null;
         byte[] meterReadByteArray = null;
         byte[] engUnitsByteArray = null;
         byte[] rawByteArray = null;
          if ((header.GetDigitalChannelCount() > 0) || header.Get420mAChannelCount() > 0)
          {
             listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModeChannelUpload, out tmp);
             if (tmp == true)
             {
                // Sensor bytes are appended for every channel, and then type-specific data for
                // digital (units per pulse and meter pulses) or 4-20 mA (engineering and raw
                // ranges); only those two types set dataDownloaded.
                for (j = 0; j < channelCount; j++)
                {
                   header.CreateUploadSensorByteArray(out sensorByteArray, j);
                   strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, sensorByteArray, sensorByteArray.Length, ref checkSum);
                   header.GetHardwareChannelType(j, out channelType);
                  
                   switch (channelType)
                   {
                       case valbeLia.HardwareChannelType.Digital:
                           header.CreateUploadDigitalUnitsPulseByteArray(out unitsPulseByteArray, j);
                           strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, unitsPulseByteArray, unitsPulseByteArray.Length, ref checkSum);
                           header.CreateUploadMeterReadPulsesByteArray(out meterReadByteArray, j);
                           strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, meterReadByteArray, meterReadByteArray.Length, ref checkSum);
                           dataDownloaded = true;
                           break;

                       case valbeLia.HardwareChannelType.mA420:
                           header.CreateUploadmAMvEngUnitsByteArray(out engUnitsByteArray, j);
                           strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, engUnitsByteArray, engUnitsByteArray.Length, ref checkSum);
                           header.CreateUploadmAMvRawByteArray(out rawByteArray, j);
                           strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, rawByteArray, rawByteArray.Length, ref checkSum);
                           dataDownloaded = true;
                           break;
                   }
                }
             }
          }

         // do the rest here - now the fileheaders...
         valbeLia.FileLoggingTypes fileType = default(valbeLia.FileLoggingTypes);
         byte[] startTimeByteArray = null;
         byte[] stopTimeByteArray = null;
         byte[] sampleRateByteArray = null;
         byte[] blockCyclicByteArray = null;
         byte[] hardwareChannelByteArray = null;
         byte[] loggingModeByteArray = null;
         byte[] fileScratchPadByteArray = null;
         byte[] recordingStateByteArray = null;
         byte[] rocThresholdByteArray = null;
         byte[] rocDurationByteArray = null;

         // Only files marked in fileUploadList are packed, so the list needs at least
         // GetLoggerDataHeaderCount entries.
         for (j = 0; j < recCount; j++)
         {
            if (fileUploadList[j] == false)
            {
               continue;
            }

            header.GetFileType(j, out fileType);

            // For files that are not transient logging files, the header's sample rate is reset
            // before packing, so this sample rate is what gets uploaded for them.
            if (fileType != valbeLia.FileLoggingTypes.TransientLoggingFile)
            {
               header.SetDataSampleRate(j, 1, 0,0,0);
            }

            // Per file the order is start time, stop time, sample rate, block/cyclic, hardware
            // channel and logging mode, then the ROC values for transient files only, then the
            // file scratch pad and the recording state.
            header.CreateUploadStartRecordTimeByteArray(out startTimeByteArray, j);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, startTimeByteArray, startTimeByteArray.Length, ref checkSum);
            header.CreateUploadStopRecordTimeByteArray(out stopTimeByteArray, j);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, stopTimeByteArray, stopTimeByteArray.Length, ref checkSum);
            header.CreateUploadSampleRateByteArray(out sampleRateByteArray, j);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, sampleRateByteArray, sampleRateByteArray.Length, ref checkSum);
            header.CreateUploadBlockCyclicByteArray(out blockCyclicByteArray, j);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, blockCyclicByteArray, blockCyclicByteArray.Length, ref checkSum);
            header.CreateUploadHardwareChannelByteArray(out hardwareChannelByteArray, j);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, hardwareChannelByteArray, hardwareChannelByteArray.Length, ref checkSum);
            header.CreateUploadLoggingModeByteArray(out loggingModeByteArray, j);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, loggingModeByteArray, loggingModeByteArray.Length, ref checkSum);

            // The ROC threshold and duration are added only when GetFileType succeeds and reports
            // a transient logging file.
            if (header.GetFileType(j, out fileType) == true)
            {
               if (fileType == valbeLia.FileLoggingTypes.TransientLoggingFile)
               {
                  header.CreateUploadTransientROCThresholByteArray(out rocThresholdByteArray, j);
                  strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, rocThresholdByteArray, rocThresholdByteArray.Length, ref checkSum);
                  header.CreateUploadTransientROCDurationByteArray(out rocDurationByteArray, j);
                  strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, rocDurationByteArray, rocDurationByteArray.Length, ref checkSum);
               }
            }

            header.CreateUploadFileScratchPadByteArray(out fileScratchPadByteArray, j);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, fileScratchPadByteArray, fileScratchPadByteArray.Length, ref checkSum);

            header.CreateUploadFileRecordingStateFileByteArray(out recordingStateByteArray, j);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, recordingStateByteArray, recordingStateByteArray.Length, ref checkSum);

            dataDownloaded = true;
         }

         // now do display
         if (header.LoggerHasDisplay() == true)
         {
            // The display settings go as one block when the logger has a display and its upload
            // check is ticked.
            listViewExAdvancedModeConfig.GetCellCheck(cellAdvancedModeDisplayUpload, out tmp);
            if (tmp == true)
            {
               byte[] scratch;
               header.CreateUploadDisplayByteArray(out scratch);
               strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, scratch, scratch.Length, ref checkSum);
               dataDownloaded = true;
            }
         }

         // An end-of-parameters marker is appended before the buffer is closed, and
         // TerminateGCRUploadString writes the final length back into arrayCount.
         if ((dataDownloaded == true) && (validateOnly == false))
         {
            byte[] zeroByteArray;
            header.CreateUploadEndOfParametersFileByteArray(out zeroByteArray);
            strBuilder.UpdateGCRUploadString(tmpByteArray, ref arrayCount, zeroByteArray, zeroByteArray.Length, ref checkSum);

            strBuilder.TerminateGCRUploadString(0, (byte)2, tmpByteArray, 0, arrayCount, checkSum, out arrayCount);

            // gprsftp uploads are written to a file under the configured database path, keyed by
            // telNumber and 'L', and the parent then refreshes its location header.
            if (uploadType == uploadTypes.gprsftp)
            { 
               // open the file and upload all the different groups
               strBuilder.WriteUploadStringToGPRSFTPFile(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, telNumber, 'L', tmpByteArray, arrayCount);
               parentForm.UpdateLocationLoggerHeaderFromUploadModifyHeader();
            }
            else
            {
               // Other upload types go through a serial comms dialog that sends an uploadInterval
               // command for a gcr logger over RS232; the parent shows the downloaded headers only
               // when the dialog returns OK.
               CommsStateMachine.commsCommandStruct commsCommand = new CommsStateMachine.commsCommandStruct();
               commsCommand.command = CommsStateMachine.commsCommands.uploadInterval;
               commsCommand.loggerType = CommsStateMachine.loggerTypes.gcr;
               commsCommand.telNumber = telNumber;
               commsCommand.portType = ConfigurationStore.Configuration.portType.RS232;
               FormComms serialPortComms = new FormComms(commsCommand, tmpByteArray, arrayCount);

               if (serialPortComms.ShowDialog() == DialogResult.OK)
               {
                  parentForm.DisplayDownloadedHeaders(ref serialPortComms);
               }
            }
         }
         else
         {
            // No message is shown when data was added but validateOnly stopped the send.
            if (dataDownloaded == false)
            {
               MessageBox.Show(Words.GetText(218), Words.GetText(92), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
         }
         return dataDownloaded;
      }

      /// <summary>
      /// Returns true when any of the first GetLoggerDataHeaderCount entries of fileUploadList is
      /// true. Example: [false, true, false] gives true, while an all-false list or a header with
      /// no files gives false.
      /// </summary>
      private bool RestartRequired(bool[] fileUploadList)
      {
         bool restart = false;
         int fileCount = header.GetLoggerDataHeaderCount();

         for (int i = 0; i < fileCount; i++)
         {
            if (fileUploadList[i] == true)
            {
               restart = true;
            }
         }
       
         return restart;
      }
   }
}
