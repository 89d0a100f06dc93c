/*
 * Keeps one graph's samples as an array of blocks, each holding a run of consecutive sample
 * positions that begins at its dataStartIndex, with gaps between blocks standing for positions
 * that have no data. CreateUnitData is the central step. It turns raw readings into yValue through
 * the calibration mode and unit factors, fills missing points, recomputes min, max and average,
 * sets the Y axis name and, unless told not to, realigns the running totals to the meter reading.
 * The calibration, meter and sample-rate adjusters each save a one-time backup of the fields they
 * change before changing them, and all except AdjustSeriesDataStartTime end by calling
 * CreateUnitData or the running-total step. The query methods translate between absolute sample
 * indices, block numbers and compressed positions, and they scan blocks in array order.
 */
using System;
using System.Drawing;

namespace norvetor
{
    public class NorveTorData
    {
        /// <summary>
        /// One highlight list per bit of the 16-bit dataFlag: CreateDataHighlightRegions starts
        /// with mask 1 and shifts it left once per list, so list n follows bit n.
        /// </summary>
        public const int highlightDataListCount = 16;
        /// <summary>
        /// Size of levelLineY; the named Y indices below pick slots in it, and InitialiseGraphData
        /// sets textAboveLine for six of them, leaving limitLineYZero at the struct default of
        /// false.
        /// </summary>
        public const int limitLinesYCount = 10;
        public const int limitLineYUpper = 0;
        public const int limitLineYLower = 1;
        public const int limitLineYZero = 2;
        public const int limitLineYQMin = 3;
        public const int limitLineYQMax = 4;
        public const int limitLineYQNominal = 5;
        public const int limitLineYQStall = 6;
        /// <summary>
        /// Size of levelLineX; only indices 0 to 3 have names, and the remaining slots are still
        /// initialised and copied.
        /// </summary>
        public const int LimitLinesXCount = 10;
        public const int limitLineXQMin = 0;
        public const int limitLineXQMax = 1;
        public const int limitLineXQNominal = 2;
        public const int limitLineXQStall = 3;

        /// <summary>
        /// A struct field, so methods change it in place through graphData.member; a local copy of
        /// it would not write back.
        /// </summary>
        public GraphDataStruct graphData;
        /// <summary>
        /// Built with this instance; InitialiseGraphData and Copy call its Update once they have
        /// changed graphData.
        /// </summary>
        public NorveTorDisplayStatus mGraphDataStatus;
        /// <summary>
        /// Entries stay null until CreateDataHighlightRegions creates them, so readers must check
        /// each slot for null.
        /// </summary>
        public HighlightData[] highlightData;

        /// <summary>
        /// Changed only by IncrementViewCount and DecrementViewCount; CheckDelete reports true once
        /// it is zero or negative.
        /// </summary>
        private int viewCount;
        private bool isTextUpdated;
        /// <summary>
        /// Cursor shared by CreateFirstDataSetForRange and CreateNextDataSetForRange; it holds the
        /// absolute index where the next run search begins.
        /// </summary>
        private long createDataSetStartIndex;
        /// <summary>
        /// Compared directly with absolute indices in CreateNextDataSetForRange, so it acts as an
        /// exclusive end index rather than a count from the start.
        /// </summary>
        private long createDataSetLengh;

        /// <summary>
        /// Only stores the flag; nothing in this class reads or sets it.
        /// </summary>
        public bool TextUpdated
        {
            get { return isTextUpdated; }
            set { isTextUpdated = value; }
        }

        /// <summary>
        /// The order matters: dataType must be set before InitialiseGraphData, which branches on
        /// it. The status object must exist first because InitialiseGraphData calls its Update.
        /// axisNameX is assigned afterwards because InitialiseGraphData blanks it.
        /// </summary>
        public NorveTorData(GraphDataType graphDataType, string axisNameX)
        {
            graphData = new GraphDataStruct();
            graphData.dataType = graphDataType;
            graphData.dataSource = GraphDataSource.RawData;
            mGraphDataStatus = new NorveTorDisplayStatus(this);
            highlightData = new HighlightData[highlightDataListCount];
            InitialiseGraphData();
            graphData.axisNameX = axisNameX;
            viewCount = 0;
            graphData.allowDataUpdate = true;
            graphData.graphText = new GraphText();
        }

        private void ClearGraphData()
        {
        }

        /// <summary>
        /// Copies settings and, when copyData is true, the sample blocks and resampling backups
        /// into freshly allocated arrays, so later edits to either object's block arrays do not
        /// affect the other. The axis names are copied but then blanked, so the copy always ends
        /// with empty axis names. Elements are graphDataValue structs, so each point is copied by
        /// value.
        /// </summary>
        public void Copy(NorveTorData source, bool copyData)
        {
            ClearGraphData();
            graphData.filename = source.graphData.filename;
            graphData.locationName = source.graphData.locationName;
            graphData.graphTitle = source.graphData.graphTitle;
            graphData.graphLineType = source.graphData.graphLineType;
            graphData.dataType = source.graphData.dataType;
            graphData.xDataMinValue = source.graphData.xDataMinValue;
            graphData.xDataMaxValue = source.graphData.xDataMaxValue;
            graphData.dataCalibration.Copy(ref source.graphData.dataCalibration);
            graphData.dataCalibrationBackup.Copy(ref source.graphData.dataCalibrationBackup);
            graphData.dataCalibrationBackupInitialised = source.graphData.dataCalibrationBackupInitialised;
            graphData.dataUnits.Copy(ref source.graphData.dataUnits);
            graphData.axisFormatString = source.graphData.axisFormatString;
            graphData.axisNameX = source.graphData.axisNameX;
            graphData.axisNameY = source.graphData.axisNameY;
            graphData.allowDataUpdate = source.graphData.allowDataUpdate;
            // Both block arrays are dropped first, so the copyData branches below always start
            // from null.
            graphData.dataBlocks = null;
            graphData.sourceDataBackupBlocks = null;
            graphData.graphTitle = source.graphData.graphTitle;
            graphData.axisNameX = "";
            graphData.axisNameY = "";

            long pointIndex;
            int lineIndex;

            if (copyData)
            {
                if (source.graphData.dataBlocks != null && source.graphData.dataBlocks.Length != 0)
                {
                    graphData.dataBlocks = new graphDataBlock[source.graphData.dataBlocks.Length];
                    for (int block = 0; block < source.graphData.dataBlocks.Length; block++)
                    {
                        // A source block with an empty data array leaves the matching target block
                        // with a null data array.
                        if (source.graphData.dataBlocks[block].data.Length != 0)
                        {
                            graphData.dataBlocks[block].data = new graphDataValue[source.graphData.dataBlocks[block].data.Length];
                            for (pointIndex = 0; pointIndex < source.graphData.dataBlocks[block].data.Length; pointIndex++)
                            {
                                graphData.dataBlocks[block].data[pointIndex] = source.graphData.dataBlocks[block].data[pointIndex];
                            }
                        }
                    }
                    // dataInfo is taken from the source only when it has blocks; otherwise just
                    // the length is zeroed and the target keeps its other info fields.
                    graphData.dataInfo.Copy(ref source.graphData.dataInfo);
                }
                else
                {
                    graphData.dataBlocks = null;
                    graphData.dataInfo.length = 0;
                }

                if (source.graphData.sourceDataBackupBlocks != null && source.graphData.sourceDataBackupBlocks.Length != 0)
                {
                    graphData.sourceDataBackupBlocks = new graphDataBlock[source.graphData.sourceDataBackupBlocks.Length];
                    for (int block = 0; block < source.graphData.sourceDataBackupBlocks.Length; block++)
                    {
                        if (source.graphData.sourceDataBackupBlocks[block].data.Length != 0)
                        {
                            graphData.sourceDataBackupBlocks[block].data = new graphDataValue[source.graphData.sourceDataBackupBlocks[block].data.Length];
                            for (pointIndex = 0; pointIndex < source.graphData.sourceDataBackupBlocks[block].data.Length; pointIndex++)
                            {
                                graphData.sourceDataBackupBlocks[block].data[pointIndex] = source.graphData.sourceDataBackupBlocks[block].data[pointIndex];
                            }
                        }
                    }
                    // Struct assignment, so the backup info is copied by value together with its
                    // initialised flag.
                    graphData.sourceDataInfoBackup = source.graphData.sourceDataInfoBackup;
                    graphData.sourceDataInfoBackupInitialised = source.graphData.sourceDataInfoBackupInitialised;
                }
                else
                {
                    graphData.sourceDataBackupBlocks = null;
                    graphData.sourceDataInfoBackup.length = 0;
                    // With no backup blocks to copy, the backup info is marked uninitialised so
                    // that the next sample-rate change records a fresh backup.
                    graphData.sourceDataInfoBackupInitialised = false;
                }
                DataStatusFlagsUpdated();
            }
            else
            {
                // Without copyData, the target keeps no samples at all; its resampling backup was
                // already cleared above.
                graphData.dataBlocks = null;
                graphData.dataInfo.length = 0;
            }

            graphData.dataType = source.graphData.dataType;
            // dataSource is copied so that a later CreateUnitData on the copy knows whether yValue
            // must be rebuilt from yRawValue.
            graphData.dataSource = source.graphData.dataSource;

            // Only the label text of each level line is copied; enable, value, colour and position
            // keep the target's own settings.
            for (lineIndex = 0; lineIndex < limitLinesYCount; lineIndex++)
            {
                graphData.levelLineY[lineIndex].text = source.graphData.levelLineY[lineIndex].text;
            }
            for (lineIndex = 0; lineIndex < LimitLinesXCount; lineIndex++)
            {
                graphData.levelLineX[lineIndex].text = source.graphData.levelLineX[lineIndex].text;
            }
            mGraphDataStatus.Update(this);
        }

        private void DestroyGraphTextList()
        {
            graphData.graphText.Clear();
        }

        private void DestroyHighlightDataLists()
        {
        }

        public void IncrementViewCount()
        {
            viewCount++;
        }

        public void DecrementViewCount()
        {
            viewCount--;
        }

        /// <summary>
        /// Returns true when no views are counted, including when more decrements than increments
        /// have been made.
        /// </summary>
        private bool CheckDelete()
        {
            bool ret = false;
            if (viewCount <= 0)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Resets graphData to an empty default layout: no blocks, Y range 189 to 400, blank names,
        /// disabled level lines and a default time span chosen by dataType. It finishes by updating
        /// the display status and zeroing the report levels.
        /// </summary>
        private void InitialiseGraphData()
        {
            graphData.dataBlocks = null;
            graphData.sourceDataBackupBlocks = null;
            graphData.dataInfo.yDataMaxValue = 400f;
            graphData.dataInfo.yDataMinValue = 189f;
            graphData.graphTitle = "";
            graphData.axisNameX = "";
            graphData.axisNameY = "";

            // The level-line arrays are replaced here, so any lines set before a reset are lost.
            graphData.levelLineY = new yAxisLevelLineStruct[limitLinesYCount];
            int lineIndex;
            for (lineIndex = 0; lineIndex < limitLinesYCount; lineIndex++)
            {
                graphData.levelLineY[lineIndex].enable = false;
                graphData.levelLineY[lineIndex].value = 0f;
                graphData.levelLineY[lineIndex].textPositionX = 10;
                graphData.levelLineY[lineIndex].text = null;
                graphData.levelLineY[lineIndex].shadeHigh = false;
                graphData.levelLineY[lineIndex].shadeLow = false;
                graphData.levelLineY[lineIndex].colour = Color.Black;
                graphData.levelLineY[lineIndex].width = 1;
            }
            graphData.levelLineY[limitLineYUpper].textAboveLine = true;
            graphData.levelLineY[limitLineYLower].textAboveLine = false;
            graphData.levelLineY[limitLineYQMin].textAboveLine = false;
            graphData.levelLineY[limitLineYQMax].textAboveLine = true;
            graphData.levelLineY[limitLineYQNominal].textAboveLine = false;
            graphData.levelLineY[limitLineYQStall].textAboveLine = true;

            graphData.levelLineX = new xAxisLevelLineStruct[LimitLinesXCount];
            for (lineIndex = 0; lineIndex < LimitLinesXCount; lineIndex++)
            {
                graphData.levelLineX[lineIndex].enable = false;
                graphData.levelLineX[lineIndex].valueType = 0;
                graphData.levelLineX[lineIndex].lineTimeValue = 0;
                graphData.levelLineX[lineIndex].lineActualValue = 0f;
                graphData.levelLineX[lineIndex].textPositionY = 10;
                graphData.levelLineX[lineIndex].text = null;
                graphData.levelLineX[lineIndex].textLeftOfLine = false;
            }

            graphData.axisFormatString = "0.";

            // Data and DataSeries get 100 points at 1 tick from time 0 and an X range of 0 to 100.
            // Every other type, including Time, gets 96 samples 900 ticks apart, with the start
            // moved on by one sample, which matches CalculateDataValueForTime placing the first
            // point at start plus one sample.
            switch (graphData.dataType)
            {
                case GraphDataType.DataSeries:
                case GraphDataType.Data:
                    graphData.dataInfo.length = 100;
                    graphData.sourceDataInfoBackup.startTimeUTCTicks = 0;
                    graphData.dataInfo.startTimeUTCTicks = graphData.sourceDataInfoBackup.startTimeUTCTicks;
                    graphData.dataInfo.sampleTimeTicks = 1;
                    graphData.xDataMinValue = 0f;
                    graphData.xDataMaxValue = 100f;
                    break;
                case GraphDataType.TimeSeries:
                default:
                    DateTime defaultStartTime = new DateTime(2010, 12, 12, 12, 0, 0);
                    graphData.dataInfo.length = 96;
                    graphData.sourceDataInfoBackup.startTimeUTCTicks = defaultStartTime.Ticks;
                    graphData.dataInfo.startTimeUTCTicks = graphData.sourceDataInfoBackup.startTimeUTCTicks;
                    graphData.dataInfo.sampleTimeTicks = 900;
                    // Only dataInfo moves on by one sample; sourceDataInfoBackup keeps the
                    // unshifted start.
                    graphData.dataInfo.startTimeUTCTicks += graphData.dataInfo.sampleTimeTicks;
                    break;
            }

            // Time series example: start S becomes S + 900, so the end is S + 900 + 96 × 900 = S +
            // 87300. Data example: 0 + 100 × 1 = 100.
            graphData.dataInfo.graphEndTimeUTCTicks = graphData.dataInfo.startTimeUTCTicks + graphData.dataInfo.length * graphData.dataInfo.sampleTimeTicks;
            graphData.graphLineType = GraphLineType.Line;
            graphData.dataCalibration.sensorTypeCode = 0;
            // The status update runs after the time span is set, so it sees the new defaults; the
            // report levels zeroed below are not in place yet when it runs.
            mGraphDataStatus.Update(this);

            graphData.reportConfig.reportDG2Config.levelOP2 = 0f;
            graphData.reportConfig.reportDG2Config.levelDG2 = 0f;
            graphData.reportConfig.reportExceedanceConfig.highExceedanceLow = 0f;
            graphData.reportConfig.reportExceedanceConfig.highExceedanceHigh = 0f;
            graphData.reportConfig.reportExceedanceConfig.lowExceedanceLow = 0f;
            graphData.reportConfig.reportExceedanceConfig.lowExceedanceHigh = 0f;
        }

        /// <summary>
        /// A line number outside 0 to limitLinesYCount − 1 is silently ignored. Colour, width, text
        /// position and textAboveLine are left unchanged.
        /// </summary>
        public void SetYLevelLine(int lineNumber, float value, string text, bool enable, bool shadeLow, bool shadeHigh)
        {
            if (lineNumber >= 0 && lineNumber < limitLinesYCount)
            {
                graphData.levelLineY[lineNumber].value = value;
                graphData.levelLineY[lineNumber].enable = enable;
                graphData.levelLineY[lineNumber].text = text;
                graphData.levelLineY[lineNumber].shadeHigh = shadeHigh;
                graphData.levelLineY[lineNumber].shadeLow = shadeLow;
            }
        }

        /// <summary>
        /// Marks the line as time based with valueType 0 and stores the tick value; lineActualValue
        /// keeps whatever it held before.
        /// </summary>
        public void SetXLevelLineTimeLine(int lineNumber, long value, string text, bool enable)
        {
            if (lineNumber >= 0 && lineNumber < LimitLinesXCount)
            {
                graphData.levelLineX[lineNumber].lineTimeValue = value;
                graphData.levelLineX[lineNumber].enable = enable;
                graphData.levelLineX[lineNumber].valueType = 0;
                graphData.levelLineX[lineNumber].text = text;
            }
        }

        /// <summary>
        /// Marks the line as value based with valueType 1; lineTimeValue keeps its earlier value,
        /// so valueType alone tells which field was last set.
        /// </summary>
        public void SetXLevelLineValue(int lineNumber, float value, string text, bool enable)
        {
            if (lineNumber >= 0 && lineNumber < LimitLinesXCount)
            {
                graphData.levelLineX[lineNumber].lineActualValue = value;
                graphData.levelLineX[lineNumber].enable = enable;
                graphData.levelLineX[lineNumber].valueType = 1;
                graphData.levelLineX[lineNumber].text = text;
            }
        }

        /// <summary>
        /// Stores the title in every case and returns whether it differed from the previous one.
        /// CompareTo is called on title, so title must not be null; a null stored title compares as
        /// changed.
        /// </summary>
        public bool SetGraphTitle(string title)
        {
            bool changed = false;
            if (title.CompareTo(graphData.graphTitle) != 0)
            {
                changed = true;
            }
            graphData.graphTitle = title;
            return changed;
        }

        public string GetGraphTitle()
        {
            return graphData.graphTitle;
        }

        public void SetXAxisName(string axisNameX)
        {
            graphData.axisNameX = axisNameX;
        }

        public string GetXAxisName()
        {
            return graphData.axisNameX;
        }

        public void SetYAxisName(string axisNameY)
        {
            graphData.axisNameY = axisNameY;
        }

        public string GetYAxisName()
        {
            return graphData.axisNameY;
        }

        private void DataStatusFlagsUpdated()
        {
        }

        /// <summary>
        /// Rebuilds the highlight lists from the data flags. Existing lists are emptied first, then
        /// for each block and each of the 16 flag bits, consecutive points with that bit set are
        /// merged into one time region. The bit 0 list therefore includes points whose flag is 1,
        /// the value used elsewhere in this class for missing points.
        /// </summary>
        public void CreateDataHighlightRegions()
        {
            long pointIndex;
            ushort flagMask;
            HighlightDataStruct region;
            int listIndex;

            for (listIndex = 0; listIndex < highlightDataListCount; listIndex++)
            {
                if (highlightData[listIndex] != null)
                {
                    highlightData[listIndex].Clear();
                }
            }

            if (graphData.dataBlocks != null)
            {
                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    if (graphData.dataBlocks[block].data != null)
                    {
                        flagMask = 1;
                        // each highlight list follows one bit of the data flag
                        for (listIndex = 0; listIndex < highlightDataListCount; listIndex++)
                        {
                            if (highlightData[listIndex] == null)
                            {
                                highlightData[listIndex] = new HighlightData();
                            }
                            // A startTime of -1 marks "no open region"; the region is reset for
                            // each block, so a run of flagged points that spans two blocks becomes
                            // two regions.
                            region = new HighlightDataStruct(-1L);
                            for (pointIndex = 0; pointIndex < graphData.dataBlocks[block].data.Length; pointIndex++)
                            {
                                if ((graphData.dataBlocks[block].data[pointIndex].dataFlag & flagMask) == flagMask)
                                {
                                    if (region.startTime == -1L)
                                    {
                                        // A flagged point at absolute index i covers the interval
                                        // from start + (i − 1) × sample to start + i × sample.
                                        // Example: start 0, sample 900, flagged indices 3 and 4
                                        // give one region from 1800 to 3600.
                                        region.startTime = graphData.dataInfo.startTimeUTCTicks + graphData.dataInfo.sampleTimeTicks * (graphData.dataBlocks[block].dataStartIndex + pointIndex);
                                        region.startTime -= graphData.dataInfo.sampleTimeTicks;
                                        region.endTime = region.startTime + graphData.dataInfo.sampleTimeTicks;
                                    }
                                    else
                                    {
                                        region.endTime += graphData.dataInfo.sampleTimeTicks;
                                    }
                                }
                                else if (region.startTime >= 0)
                                {
                                    highlightData[listIndex].Add(region);
                                    region = new HighlightDataStruct(-1L);
                                }
                            }
                            // Closes a region that runs to the end of the block, so a flagged
                            // final point is not lost.
                            if (region.startTime >= 0)
                            {
                                highlightData[listIndex].Add(region);
                            }
                            flagMask <<= 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills yDataTotal with a running total of the converted values across all blocks in array
        /// order, then shifts every total so that the point at the meter reading's index equals
        /// meterRead. Gaps between blocks add nothing to the total.
        /// </summary>
        public void InitialisePointMeterReasdings()
        {
            double runningTotal = 0d;
            double pointValue;
            double meterRead = graphData.dataInfo.meterRead;
            long meterReadPointIndex = graphData.dataInfo.meterReadPointIndex;
            double totalAtMeterRead = 0d;

            if (graphData.dataBlocks != null)
            {
                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    if (graphData.dataBlocks[block].data != null)
                    {
                        for (int point = 0; point < graphData.dataBlocks[block].data.Length; point++)
                        {
                            pointValue = graphData.dataBlocks[block].data[point].yValue;
                            // Each point adds yValue × sampleTimeTicks / tickSecond × unitFactorY
                            // / unitFactorX / 1000: the rate times the sample duration, scaled by
                            // the same ratio that GetBaseUnitValueFromCurrentUnitValue uses, but
                            // without the unit offset.
                            pointValue *= graphData.dataInfo.sampleTimeTicks;
                            pointValue /= timeConvert.TimeCoversions.tickSecond;
                            pointValue /= graphData.dataUnits.unitFactorX;
                            pointValue *= graphData.dataUnits.unitFactorY;
                            pointValue /= 1000d;
                            runningTotal += pointValue;
                            graphData.dataBlocks[block].data[point].yDataTotal = runningTotal;
                            // totalAtMeterRead ends as the running total at the last point whose
                            // absolute index is at or before meterReadPointIndex. If the meter
                            // index lies before the first point, it stays 0 and all totals are
                            // simply raised by meterRead.
                            if (graphData.dataBlocks[block].dataStartIndex + point <= meterReadPointIndex)
                            {
                                totalAtMeterRead = runningTotal;
                            }
                        }
                    }
                }

                // align the running total with the meter reading
                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    if (graphData.dataBlocks[block].data != null)
                    {
                        for (int point = 0; point < graphData.dataBlocks[block].data.Length; point++)
                        {
                            // Example: increments 2, 3 and 5, meter index 1, meterRead 100. The
                            // totals 2, 5 and 10 become 97, 100 and 105, so the point at the meter
                            // index shows the meter reading exactly.
                            graphData.dataBlocks[block].data[point].yDataTotal -= totalAtMeterRead;
                            graphData.dataBlocks[block].data[point].yDataTotal += meterRead;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the raw values back into yValue and recomputes min, max and average from them. The
        /// Y axis is labelled with the sensor name plus a raw-data marker, dataSource is left as it
        /// was, and running totals are not recomputed.
        /// </summary>
        public void ConvertUnitDataToRawData()
        {
            double average = 0d;
            long pointCount = 0;
            string axisName;

            if (graphData.dataBlocks != null)
            {
                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    if (graphData.dataBlocks[block].data != null)
                    {
                        // Blocks with null data are skipped, and their length is not counted in
                        // the average.
                        pointCount += graphData.dataBlocks[block].data.Length;
                        for (int point = 0; point < graphData.dataBlocks[block].data.Length; point++)
                        {
                            graphData.dataBlocks[block].data[point].yValue = graphData.dataBlocks[block].data[point].yRawValue;
                            // Min and max are seeded only from the first point of block 0; if that
                            // block has no data, the previous min and max act as the starting
                            // bounds.
                            if (block == 0 && point == 0)
                            {
                                graphData.dataInfo.yDataMinValue = graphData.dataBlocks[block].data[0].yValue;
                                graphData.dataInfo.yDataMaxValue = graphData.dataBlocks[block].data[0].yValue;
                            }
                            else
                            {
                                if (graphData.dataInfo.yDataMinValue > graphData.dataBlocks[block].data[point].yValue)
                                {
                                    graphData.dataInfo.yDataMinValue = graphData.dataBlocks[block].data[point].yValue;
                                }
                                if (graphData.dataInfo.yDataMaxValue < graphData.dataBlocks[block].data[point].yValue)
                                {
                                    graphData.dataInfo.yDataMaxValue = graphData.dataBlocks[block].data[point].yValue;
                                }
                            }
                            average += graphData.dataBlocks[block].data[point].yValue;
                        }
                    }
                }
                if (pointCount > 0)
                {
                    average /= pointCount;
                }
                graphData.dataInfo.yDataAvgValue = (float)average;
            }

            axisName = graphData.dataCalibration.sensorName;
            axisName += " (";
            axisName += "<Raw Data>";
            axisName += ")";
            SetYAxisName(axisName);
        }

        /// <summary>
        /// Reruns the full conversion using the units already stored, including the meter totals;
        /// this and the parameterless CreateUnitData do the same work.
        /// </summary>
        public void ConvertRawDataToUnitData()
        {
            UnitStore.Units.unitStruct dataUnit = new UnitStore.Units.unitStruct();
            dataUnit.unitFactorX = graphData.dataUnits.unitFactorX;
            dataUnit.unitFactorY = graphData.dataUnits.unitFactorY;
            dataUnit.unitOffset = graphData.dataUnits.unitOffset;
            dataUnit.unitName = graphData.dataUnits.unitName;
            CreateUnitData(dataUnit);
        }

        /// <summary>
        /// Copies the stored units into a unitStruct so that the overload below can treat them like
        /// a newly chosen unit.
        /// </summary>
        public void CreateUnitData()
        {
            UnitStore.Units.unitStruct dataUnit = new UnitStore.Units.unitStruct();
            dataUnit.unitFactorX = graphData.dataUnits.unitFactorX;
            dataUnit.unitFactorY = graphData.dataUnits.unitFactorY;
            dataUnit.unitOffset = graphData.dataUnits.unitOffset;
            dataUnit.unitName = graphData.dataUnits.unitName;
            CreateUnitData(dataUnit);
        }

        /// <summary>
        /// Inverse of GetUnitValueFromCurrentBaseValue. Example: factorX 2, factorY 1, offset 10
        /// turns 20 into (20 − 10) × 1 / 2 = 5.
        /// </summary>
        public double GetBaseUnitValueFromCurrentUnitValue(double unitValue)
        {
            unitValue -= graphData.dataUnits.unitOffset;
            unitValue *= graphData.dataUnits.unitFactorY;
            unitValue /= graphData.dataUnits.unitFactorX;
            return unitValue;
        }

        /// <summary>
        /// Base to display unit: base × factorX / factorY + offset. With the factors above, 5
        /// becomes 5 × 2 / 1 + 10 = 20.
        /// </summary>
        public double GetUnitValueFromCurrentBaseValue(double baseValue)
        {
            baseValue *= graphData.dataUnits.unitFactorX;
            baseValue /= graphData.dataUnits.unitFactorY;
            baseValue += graphData.dataUnits.unitOffset;
            return baseValue;
        }

        public void CreateUnitData(UnitStore.Units.unitStruct dataUnit)
        {
            CreateUnitData(dataUnit, true);
        }

        /// <summary>
        /// Stores dataUnit as the current units, then for RawData sources rebuilds every yValue
        /// from yRawValue through the calibration mode. After that it fills missing points,
        /// recomputes min, max and average, and sets the Y axis name, and when updateMeterData is
        /// true it recomputes the running totals. Other sources keep their yValue and get only the
        /// later steps.
        /// </summary>
        public void CreateUnitData(UnitStore.Units.unitStruct dataUnit, bool updateMeterData)
        {
            // A zero unitFactorY becomes 1 so the divisions below stay finite; a zero loggerCalX
            // is replaced by 1 permanently in dataCalibration for the same reason.
            if (dataUnit.unitFactorY == 0d)
            {
                dataUnit.unitFactorY = 1d;
            }
            if (graphData.dataCalibration.loggerCalX == 0f)
            {
                graphData.dataCalibration.loggerCalX = 1f;
            }
            // The units are stored before the points are converted, so the running totals computed
            // at the end use the new factors.
            graphData.dataUnits.unitFactorX = (float)dataUnit.unitFactorX;
            graphData.dataUnits.unitFactorY = (float)dataUnit.unitFactorY;
            graphData.dataUnits.unitOffset = (float)dataUnit.unitOffset;
            graphData.dataUnits.unitName = dataUnit.unitName;

            double value;
            double average = 0d;
            long pointCount = 0;
            string axisName;

            if (graphData.dataBlocks != null)
            {
                if (graphData.dataSource == GraphDataSource.RawData)
                {
                    // Every block must have a non-null data array here, because its length is read
                    // without a null check.
                    for (int block = 0; block < graphData.dataBlocks.Length; block++)
                    {
                        for (int point = 0; point < graphData.dataBlocks[block].data.Length; point++)
                        {
                            // With calMode none, no branch runs and yValue is set equal to the raw
                            // value.
                            value = graphData.dataBlocks[block].data[point].yRawValue;

                            if (graphData.dataCalibration.calMode == GraphCalibrationType.digital)
                            {
                                // Digital example: raw 10, logger calibration 1/1, 500 thousandths
                                // per pulse and no offset give 10 × 0.5 = 5, which then goes
                                // through the unit factors.
                                value /= graphData.dataCalibration.loggerCalX;
                                value *= graphData.dataCalibration.loggerCalY;
                                double unitsPerPulse = graphData.dataCalibration.transducerDigitalUnitsPulseThousandths;
                                unitsPerPulse /= 1000d;
                                value *= unitsPerPulse;
                                double offset = graphData.dataCalibration.transducerOffsetThousandths;
                                offset /= 1000d;
                                value += offset;
                                value *= dataUnit.unitFactorX;
                                value /= dataUnit.unitFactorY;
                                value += dataUnit.unitOffset;
                            }

                            if (graphData.dataCalibration.calMode == GraphCalibrationType.analogue)
                            {
                                if (graphData.dataCalibration.analogueCalibrationPointCount > 0)
                                {
                                    // The piecewise calibration runs first and only when
                                    // calibration points exist; its input is truncated to int.
                                    value = PressCal((int)value);
                                }
                                value /= graphData.dataCalibration.loggerCalX;
                                value *= graphData.dataCalibration.loggerCalY;
                                value *= graphData.dataCalibration.transducerAnalogY;
                                value /= graphData.dataCalibration.transducerAnalogX;
                                double offset = graphData.dataCalibration.transducerOffsetThousandths;
                                offset /= 1000d;
                                value += offset;
                                value *= dataUnit.unitFactorX;
                                value /= dataUnit.unitFactorY;
                                value += dataUnit.unitOffset;
                            }

                            if (graphData.dataCalibration.calMode == GraphCalibrationType.ma420)
                            {
                                // In this mode the engineering limits, not the value, are
                                // converted into the target unit before the value is mapped onto
                                // them.
                                double engHigh = graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths;
                                double engLow = graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths;
                                engHigh /= 1000d;
                                engLow /= 1000d;
                                engHigh *= dataUnit.unitFactorX;
                                engHigh /= dataUnit.unitFactorY;
                                engHigh += dataUnit.unitOffset;
                                engLow *= dataUnit.unitFactorX;
                                engLow /= dataUnit.unitFactorY;
                                engLow += dataUnit.unitOffset;
                                if (graphData.dataCalibration.analogueCalibrationPointCount > 0)
                                {
                                    value = PressCal((int)value);
                                }
                                value /= graphData.dataCalibration.loggerCalX;
                                value *= graphData.dataCalibration.loggerCalY;
                                value *= graphData.dataCalibration.transducerAnalogY;
                                value /= graphData.dataCalibration.transducerAnalogX;
                                double scaled;
                                double offset = graphData.dataCalibration.transducerOffsetThousandths;
                                offset /= 1000d;
                                value += offset;
                                // Linear map from the raw range to the engineering range. Example:
                                // raw limits 4 and 20, engineering limits 0 and 10, value 12 gives
                                // (12 − 4) × 10 / 16 = 5. Equal raw limits would divide by zero,
                                // so the result is forced to 0.
                                if (graphData.dataCalibration.transducermAmVRawValueHigh != graphData.dataCalibration.transducermAmVRawValueLow)
                                {
                                    scaled = (value - graphData.dataCalibration.transducermAmVRawValueLow) * (engHigh - engLow);
                                    scaled /= graphData.dataCalibration.transducermAmVRawValueHigh - graphData.dataCalibration.transducermAmVRawValueLow;
                                    scaled += engLow;
                                }
                                else
                                {
                                    scaled = 0d;
                                }
                                value = scaled;
                            }

                            graphData.dataBlocks[block].data[point].yValue = (float)value;
                        }
                    }
                }

                // Filling runs after conversion, so filled points take already converted values
                // and are included in the statistics below. When configured, this call also
                // applies the daylight-saving shift, which can move blocks and the start time.
                InitialiseALLMissingDataValuesToNextGoodValues();

                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    // This loop likewise reads every block's data length without a null check.
                    pointCount += graphData.dataBlocks[block].data.Length;
                    for (int point = 0; point < graphData.dataBlocks[block].data.Length; point++)
                    {
                        if (point == 0 && block == 0)
                        {
                            graphData.dataInfo.yDataMinValue = graphData.dataBlocks[block].data[0].yValue;
                            graphData.dataInfo.yDataMaxValue = graphData.dataBlocks[block].data[0].yValue;
                        }
                        else
                        {
                            if (graphData.dataInfo.yDataMinValue > graphData.dataBlocks[block].data[point].yValue)
                            {
                                graphData.dataInfo.yDataMinValue = graphData.dataBlocks[block].data[point].yValue;
                            }
                            if (graphData.dataInfo.yDataMaxValue < graphData.dataBlocks[block].data[point].yValue)
                            {
                                graphData.dataInfo.yDataMaxValue = graphData.dataBlocks[block].data[point].yValue;
                            }
                        }
                        average += graphData.dataBlocks[block].data[point].yValue;
                    }
                }
                if (pointCount > 0)
                {
                    average /= pointCount;
                }
                graphData.dataInfo.yDataAvgValue = (float)average;
            }

            axisName = graphData.dataCalibration.sensorName;
            axisName += " (";
            axisName += dataUnit.unitName;
            axisName += ")";
            SetYAxisName(axisName);

            // Passing false leaves yDataTotal as computed by the previous run.
            if (updateMeterData)
            {
                InitialisePointMeterReasdings();
            }
        }

        /// <summary>
        /// Converts one raw value to base units using explicitly passed calibration, with no unit
        /// factors. A zero loggerCalX is treated as 1. The step order differs from the per-point
        /// conversion: digital adds unitBaseOffset before the per-pulse scaling; analogue applies
        /// the logger calibration and unitBaseOffset only when calibration points exist; ma420
        /// always calls PressCal and adds unitBaseOffset after the transducer scaling, with no
        /// transducer offset.
        /// </summary>
        public static double CreateBaseUnitDataValue(float rawValue, float loggerCalX, float loggerCalY, float unitBaseOffset, GraphCalibrationType calMode, int transducerDigitalUnitsPulseThousandths, int transducerOffsetThousandths, int transducerAnalogX, int transducerAnalogY, int transducermAmVEngUnitsValueHighThousandths, int transducermAmVEngUnitsValueLowThousandths, int transducermAmVRawValueHigh, int transducermAmVRawValueLow, ushort calX0, ushort calX1, ushort calX2, ushort calX3, ushort calX4, ushort calY0, ushort calY1, ushort calY2, ushort calY3, ushort calY4, ushort calShiftValue, ushort calPointCount)
        {
            if (loggerCalX == 0f)
            {
                loggerCalX = 1f;
            }
            double value = rawValue;

            if (calMode == GraphCalibrationType.digital)
            {
                value /= loggerCalX;
                value *= loggerCalY;
                value += unitBaseOffset;
                double unitsPerPulse = transducerDigitalUnitsPulseThousandths;
                unitsPerPulse /= 1000d;
                value *= unitsPerPulse;
                double offset = transducerOffsetThousandths;
                offset /= 1000d;
                value += offset;
            }

            if (calMode == GraphCalibrationType.analogue)
            {
                if (calPointCount > 0)
                {
                    value = PressCal((int)value, calX0, calX1, calX2, calX3, calX4, calY0, calY1, calY2, calY3, calY4, calShiftValue, calPointCount);
                    value /= loggerCalX;
                    value *= loggerCalY;
                    value += unitBaseOffset;
                }
                value *= transducerAnalogY;
                value /= transducerAnalogX;
                double offset = transducerOffsetThousandths;
                offset /= 1000d;
                value += offset;
            }

            if (calMode == GraphCalibrationType.ma420)
            {
                double engHigh = transducermAmVEngUnitsValueHighThousandths;
                double engLow = transducermAmVEngUnitsValueLowThousandths;
                engHigh /= 1000d;
                engLow /= 1000d;
                // PressCal returns its input unchanged when calPointCount is 0, so this call is
                // harmless without calibration points.
                value = PressCal((int)value, calX0, calX1, calX2, calX3, calX4, calY0, calY1, calY2, calY3, calY4, calShiftValue, calPointCount);
                value /= loggerCalX;
                value *= loggerCalY;
                value *= transducerAnalogY;
                value /= transducerAnalogX;
                value += unitBaseOffset;
                double scaled;
                if (transducermAmVRawValueHigh != transducermAmVRawValueLow)
                {
                    scaled = (value - transducermAmVRawValueLow) * (engHigh - engLow);
                    scaled /= transducermAmVRawValueHigh - transducermAmVRawValueLow;
                    scaled += engLow;
                }
                else
                {
                    scaled = 0d;
                }
                value = scaled;
            }
            return value;
        }

        /// <summary>
        /// Feeds the stored analogue calibration table into the static PressCal.
        /// </summary>
        private double PressCal(int presst)
        {
            return PressCal(presst,
                            graphData.dataCalibration.analogueCalibrationX0,
                            graphData.dataCalibration.analogueCalibrationX1,
                            graphData.dataCalibration.analogueCalibrationX2,
                            graphData.dataCalibration.analogueCalibrationX3,
                            graphData.dataCalibration.analogueCalibrationX4,
                            graphData.dataCalibration.analogueCalibrationY0,
                            graphData.dataCalibration.analogueCalibrationY1,
                            graphData.dataCalibration.analogueCalibrationY2,
                            graphData.dataCalibration.analogueCalibrationY3,
                            graphData.dataCalibration.analogueCalibrationY4,
                            graphData.dataCalibration.analogueCalibrationShiftValue,
                            graphData.dataCalibration.analogueCalibrationPointCount);
        }

        /// <summary>
        /// Piecewise linear calibration. calY holds raw step widths, each shifted right by
        /// calShiftValue, with calY[0] as the raw origin. calX holds the matching output steps, and
        /// calX[0] is never added to the total. Readings below the origin use the first segment's
        /// slope and come out negative. Readings past the last point extrapolate along the last
        /// segment. With calPointCount 0 the reading is returned as given.
        /// </summary>
        public static double PressCal(int presst, ushort calX0, ushort calX1, ushort calX2, ushort calX3, ushort calX4, ushort calY0, ushort calY1, ushort calY2, ushort calY3, ushort calY4, ushort calShiftValue, ushort calPointCount)
        {
            uint xTotal, rawTotal, lastRawStep, lastXStep;
            byte pointIndex;
            bool negative;
            double result;
            ushort[] calX = new ushort[5];
            ushort[] calY = new ushort[5];

            result = presst;
            if (calPointCount > 0)
            {
                calX[0] = calX0;
                calX[1] = calX1;
                calX[2] = calX2;
                calX[3] = calX3;
                calX[4] = calX4;
                calY[0] = calY0;
                calY[1] = calY1;
                calY[2] = calY2;
                calY[3] = calY3;
                calY[4] = calY4;
                calY[0] >>= calShiftValue;
                calY[1] >>= calShiftValue;
                calY[2] >>= calShiftValue;
                calY[3] >>= calShiftValue;
                calY[4] >>= calShiftValue;

                // find the calibration segment that holds the reading
                pointIndex = 0;
                rawTotal = calY[0];
                xTotal = 0;
                lastRawStep = 0;
                lastXStep = 0;
                // Walks forward until the cumulative raw total passes the reading or the last
                // point is reached; the subtraction below then moves both totals back to the start
                // of the chosen segment.
                while (presst >= rawTotal && pointIndex < calPointCount - 1)
                {
                    pointIndex++;
                    rawTotal += calY[pointIndex];
                    lastRawStep = calY[pointIndex];
                    xTotal += calX[pointIndex];
                    lastXStep = calX[pointIndex];
                }
                rawTotal -= lastRawStep;
                xTotal -= lastXStep;

                negative = false;
                // Example with calY 100, 50, 50 and calX 0, 10, 20: a reading of 80 is 20 below
                // the origin, uses segment 1, and gives −(20 × 10 / 50) = −4.
                if (presst < calY[0])
                {
                    negative = true;
                    result = calY[0] - presst;
                    xTotal = 0;
                    pointIndex++;
                }
                else
                {
                    // Example with the same table: 160 lies in segment 2, which starts at raw 150
                    // and output 10, so the result is (160 − 150) × 20 / 50 + 10 = 14. A reading
                    // of 250 uses the same segment and gives 50.
                    result = presst - (long)rawTotal;
                }

                result *= calX[pointIndex];
                // A zero raw step skips the division, leaving the raw difference multiplied by the
                // output step.
                if (calY[pointIndex] != 0)
                {
                    result /= calY[pointIndex];
                }
                result += xTotal;
                if (negative)
                {
                    result *= -1d;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets a new meter reading from a pulse count at a given time. The first adjustment saves
        /// the original meter fields so they can be restored. The point index comes from the time
        /// offset divided by the sample time, truncated. The running totals are then realigned to
        /// the new reading.
        /// </summary>
        public void AdjustMeterReading(long meterReadPulses, long meterTimeUTCTicks)
        {
            if (!graphData.dataInfo.meterBackupInitialised)
            {
                graphData.dataInfo.meterReadBackup = graphData.dataInfo.meterRead;
                graphData.dataInfo.meterReadPulsesTimeUTCTicksBackup = graphData.dataInfo.meterReadPulsesTimeUTCTicks;
                graphData.dataInfo.meterReadPulsesBackup = graphData.dataInfo.meterReadPulses;
                graphData.dataInfo.meterReadPointIndexBackup = graphData.dataInfo.meterReadPointIndex;
                graphData.dataInfo.meterBackupInitialised = true;
            }
            graphData.dataInfo.meterReadPulses = meterReadPulses;
            graphData.dataInfo.meterReadPulsesTimeUTCTicks = meterTimeUTCTicks;
            graphData.dataInfo.meterReadPointIndex = graphData.dataInfo.meterReadPulsesTimeUTCTicks;
            graphData.dataInfo.meterReadPointIndex -= graphData.dataInfo.startTimeUTCTicks;
            graphData.dataInfo.meterReadPointIndex /= graphData.dataInfo.sampleTimeTicks;
            // Example: 2000 pulses, unit factors 1 and 500 thousandths per pulse give 2000 × 500 /
            // 1000 / 1000 = 1. Note the value is divided by 1000 twice.
            graphData.dataInfo.meterRead = meterReadPulses;
            graphData.dataInfo.meterRead /= graphData.dataUnits.unitFactorX;
            graphData.dataInfo.meterRead *= graphData.dataUnits.unitFactorY;
            graphData.dataInfo.meterRead *= graphData.dataCalibration.transducerDigitalUnitsPulseThousandths;
            graphData.dataInfo.meterRead /= 1000d;
            graphData.dataInfo.meterRead /= 1000d;
            InitialisePointMeterReasdings();
        }

        /// <summary>
        /// Saves the calibration once, by struct copy, before the first change. It stores units per
        /// pulse and offset as thousandths, truncated, so 0.0125 becomes 12. A changed sensor code
        /// takes the default unit for that sensor from the unit store and configuration; otherwise
        /// the current units are kept. Both paths rerun CreateUnitData.
        /// </summary>
        public void AdjustDigitalDataCalibration(int sensorCode, string sensorName, double unitsPulse, double offset)
        {
            if (!graphData.dataCalibrationBackupInitialised)
            {
                graphData.dataCalibrationBackup = graphData.dataCalibration;
                graphData.dataCalibrationBackupInitialised = true;
            }
            unitsPulse *= 1000d;
            int unitsPulseThousandths = (int)unitsPulse;
            offset *= 1000d;
            int offsetThousandths = (int)offset;
            graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = unitsPulseThousandths;
            graphData.dataCalibration.transducerOffsetThousandths = offsetThousandths;

            if (graphData.dataCalibration.sensorTypeCode != sensorCode)
            {
                graphData.dataCalibration.sensorTypeCode = sensorCode;
                graphData.dataCalibration.sensorName = sensorName;
                UnitStore.Units.unitStruct defaultUnit;
                UnitStore.Units.GetInstance().GetDefaultUnit(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorCode, out defaultUnit);
                CreateUnitData(defaultUnit);
                return;
            }
            CreateUnitData();
        }

        /// <summary>
        /// Same backup and sensor handling as the digital version; here the offset is stored as
        /// truncated thousandths and the analogue scale pair is stored as given.
        /// </summary>
        public void AdjustAnalogueDataCalibration(int sensorCode, string sensorName, int calX, int calY, double offset)
        {
            if (!graphData.dataCalibrationBackupInitialised)
            {
                graphData.dataCalibrationBackup = graphData.dataCalibration;
                graphData.dataCalibrationBackupInitialised = true;
            }
            offset *= 1000d;
            int offsetThousandths = (int)offset;
            graphData.dataCalibration.transducerOffsetThousandths = offsetThousandths;
            graphData.dataCalibration.transducerAnalogX = calX;
            graphData.dataCalibration.transducerAnalogY = calY;

            if (graphData.dataCalibration.sensorTypeCode != sensorCode)
            {
                graphData.dataCalibration.sensorTypeCode = sensorCode;
                graphData.dataCalibration.sensorName = sensorName;
                UnitStore.Units.unitStruct defaultUnit;
                UnitStore.Units.GetInstance().GetDefaultUnit(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorCode, out defaultUnit);
                CreateUnitData(defaultUnit);
                return;
            }
            CreateUnitData();
        }

        /// <summary>
        /// Stores the engineering limits as truncated thousandths and the raw limits as given, then
        /// reconverts with either the new sensor's default unit or the current one.
        /// </summary>
        public void Adjust420mADataCalibration(int sensorCode, string sensorName, double engHigh, double engLow, int rawHigh, int rawLow)
        {
            if (!graphData.dataCalibrationBackupInitialised)
            {
                graphData.dataCalibrationBackup = graphData.dataCalibration;
                graphData.dataCalibrationBackupInitialised = true;
            }
            engHigh *= 1000d;
            int engHighThousandths = (int)engHigh;
            engLow *= 1000d;
            int engLowThousandths = (int)engLow;
            graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths = engHighThousandths;
            graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths = engLowThousandths;
            graphData.dataCalibration.transducermAmVRawValueHigh = rawHigh;
            graphData.dataCalibration.transducermAmVRawValueLow = rawLow;

            if (graphData.dataCalibration.sensorTypeCode != sensorCode)
            {
                graphData.dataCalibration.sensorTypeCode = sensorCode;
                graphData.dataCalibration.sensorName = sensorName;
                UnitStore.Units.unitStruct defaultUnit;
                UnitStore.Units.GetInstance().GetDefaultUnit(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Units.unitsBaseType, sensorCode, out defaultUnit);
                CreateUnitData(defaultUnit);
                return;
            }
            CreateUnitData();
        }

        /// <summary>
        /// Resamples a single-block series to a new sample time; dataBlocks must not be null.
        /// Multi-block data goes to AdjustSeriesDataSampleRateMultipleBlocks. A rate of zero or
        /// less, or one equal to the current rate, changes nothing.
        /// </summary>
        public void AdjustSeriesDataSampleRate(long newDataSampleRate)
        {
            if (!graphData.sourceDataInfoBackupInitialised)
            {
                graphData.sourceDataInfoBackup = graphData.dataInfo;
                graphData.sourceDataInfoBackupInitialised = true;
            }

            if (graphData.dataBlocks.Length == 1)
            {
                if (newDataSampleRate > 0 && newDataSampleRate != graphData.dataInfo.sampleTimeTicks)
                {
                    // Any earlier resampling is undone first, so each new rate is computed from
                    // the original blocks rather than from resampled ones. The first resampling
                    // instead records the current blocks as that original.
                    if (graphData.sourceDataBackupBlocks != null)
                    {
                        graphData.dataBlocks = graphData.sourceDataBackupBlocks;
                        graphData.dataInfo = graphData.sourceDataInfoBackup;
                    }
                    else
                    {
                        graphData.sourceDataBackupBlocks = graphData.dataBlocks;
                        graphData.sourceDataInfoBackup = graphData.dataInfo;
                    }

                    // Restoring can bring back an original rate equal to the new one; then the
                    // restored blocks stay and the backup reference is dropped.
                    if (newDataSampleRate != graphData.dataInfo.sampleTimeTicks)
                    {
                        float[] newValues;
                        // Example: 97 points at 900 ticks resampled to 1800 gives (97 − 1) × 900 /
                        // 1800 = 48 new points at start + 1800, start + 3600 and so on.
                        long newLength = (graphData.dataInfo.length - 1) * graphData.dataInfo.sampleTimeTicks / newDataSampleRate;
                        if (newLength > 0)
                        {
                            newValues = new float[newLength];
                            long sampleTime = graphData.dataInfo.startTimeUTCTicks;
                            for (int point = 0; point < newLength; point++)
                            {
                                sampleTime += newDataSampleRate;
                                newValues[point] = CalculateSampleRateAdjustedDataValue(sampleTime, newDataSampleRate);
                            }
                            // The new block gets only yRawValue, with dataStartIndex, flags and
                            // totals at their defaults; CreateUnitData then derives yValue and
                            // totals from it.
                            graphData.dataBlocks = new graphDataBlock[1];
                            graphData.dataBlocks[0].data = new graphDataValue[newLength];
                            for (int point = 0; point < newLength; point++)
                            {
                                graphData.dataBlocks[0].data[point].yRawValue = newValues[point];
                            }
                            graphData.dataInfo.length = newLength;
                            graphData.dataInfo.sampleTimeTicks = newDataSampleRate;
                            CreateUnitData();
                        }
                        else
                        {
                            // A span too short for even one new sample leaves the data as it is
                            // now and forgets the backup.
                            graphData.sourceDataBackupBlocks = null;
                        }
                    }
                    else
                    {
                        graphData.sourceDataBackupBlocks = null;
                    }
                }
            }
            else
            {
                AdjustSeriesDataSampleRateMultipleBlocks(newDataSampleRate);
            }
        }

        /// <summary>
        /// Only moves the start time, after backing up the info once; values, indices and
        /// statistics are not recomputed.
        /// </summary>
        public void AdjustSeriesDataStartTime(long newDataStartTime)
        {
            if (!graphData.sourceDataInfoBackupInitialised)
            {
                graphData.sourceDataInfoBackup = graphData.dataInfo;
                graphData.sourceDataInfoBackupInitialised = true;
            }
            graphData.dataInfo.startTimeUTCTicks = newDataStartTime;
        }

        /// <summary>
        /// Multi-block resampling: same restore-or-backup step as the single-block case, then each
        /// block's start index is rescaled by old/new rate and its values rebuilt with
        /// CalculateSampleRateAdjustedDataValue. The overall length is rescaled and CreateUnitData
        /// is called.
        /// </summary>
        public void AdjustSeriesDataSampleRateMultipleBlocks(long newDataSampleRate)
        {
            if (newDataSampleRate > 0 && newDataSampleRate != graphData.dataInfo.sampleTimeTicks)
            {
                if (graphData.sourceDataBackupBlocks != null)
                {
                    graphData.dataBlocks = graphData.sourceDataBackupBlocks;
                    graphData.dataInfo = graphData.sourceDataInfoBackup;
                }
                else
                {
                    graphData.sourceDataBackupBlocks = graphData.dataBlocks;
                    graphData.sourceDataInfoBackup = graphData.dataInfo;
                }

                if (newDataSampleRate != graphData.dataInfo.sampleTimeTicks)
                {
                    if (graphData.dataBlocks.Length != 0)
                    {
                        float[] newValues;
                        long newLength, sampleTime;
                        graphDataBlock[] newBlocks = new graphDataBlock[graphData.dataBlocks.Length];
                        for (int block = 0; block < graphData.dataBlocks.Length; block++)
                        {
                            // Example: start index 96 at 900 ticks becomes 96 × 900 / 1800 = 48 at
                            // 1800 ticks; the division truncates.
                            graphData.dataBlocks[block].dataStartIndex *= graphData.dataInfo.sampleTimeTicks;
                            graphData.dataBlocks[block].dataStartIndex /= newDataSampleRate;
                            // Block lengths use (n − 1) × old / new + 1, so a 10-point block at
                            // 900 becomes 9 × 900 / 1800 + 1 = 5 points at 1800.
                            newLength = (graphData.dataBlocks[block].data.Length - 1) * graphData.dataInfo.sampleTimeTicks / newDataSampleRate + 1;
                            newValues = new float[newLength];
                            sampleTime = graphData.dataInfo.startTimeUTCTicks;
                            for (int point = 0; point < newLength; point++)
                            {
                                sampleTime += newDataSampleRate;
                                // Sample times advance from dataInfo.startTimeUTCTicks in steps of
                                // the new rate, and only yRawValue is filled for each new point.
                                newValues[point] = CalculateSampleRateAdjustedDataValue(sampleTime, newDataSampleRate);
                            }
                            newBlocks[block].data = new graphDataValue[newLength];
                            for (int point = 0; point < newLength; point++)
                            {
                                newBlocks[block].data[point].yRawValue = newValues[point];
                            }
                        }
                        graphData.dataBlocks = newBlocks;
                    }
                    // Example: length 96 at 900 ticks becomes 96 × 900 / 1800 = 48.
                    graphData.dataInfo.length *= graphData.dataInfo.sampleTimeTicks;
                    graphData.dataInfo.length /= newDataSampleRate;
                    graphData.dataInfo.sampleTimeTicks = newDataSampleRate;
                    CreateUnitData();
                }
            }
        }

        /// <summary>
        /// Produces one resampled raw value ending at dataTime; newDataSampleRate must be positive.
        /// When the new rate evenly divides the old, it interpolates at dataTime. When the new rate
        /// is a multiple of the old, it averages the old samples covered. Otherwise it averages the
        /// interpolated value at every tick of the new interval, which calls the interpolator
        /// newDataSampleRate times.
        /// </summary>
        private float CalculateSampleRateAdjustedDataValue(long dataTime, long newDataSampleRate)
        {
            float ret;
            double total;
            long step;

            if (newDataSampleRate <= graphData.dataInfo.sampleTimeTicks)
            {
                if (graphData.dataInfo.sampleTimeTicks % newDataSampleRate == 0)
                {
                    // Example: old 900, new 300 divides evenly, so the value is read directly at
                    // dataTime.
                    ret = CalculateDataValueForTime(dataTime);
                }
                else
                {
                    total = 0d;
                    for (step = 0; step < newDataSampleRate; step++)
                    {
                        total += CalculateDataValueForTime(dataTime - step);
                    }
                    total /= newDataSampleRate;
                    ret = (float)total;
                }
            }
            else if (newDataSampleRate % graphData.dataInfo.sampleTimeTicks == 0)
            {
                // Example: old 900, new 1800 averages the values at dataTime and dataTime − 900.
                long samplesPerNewSample = newDataSampleRate / graphData.dataInfo.sampleTimeTicks;
                total = 0d;
                for (step = 0; step < samplesPerNewSample; step++)
                {
                    total += CalculateDataValueForTime(dataTime - step * graphData.dataInfo.sampleTimeTicks);
                }
                total /= samplesPerNewSample;
                ret = (float)total;
            }
            else
            {
                total = 0d;
                for (step = 0; step < newDataSampleRate; step++)
                {
                    total += CalculateDataValueForTime(dataTime - step);
                }
                total /= newDataSampleRate;
                ret = (float)total;
            }
            return ret;
        }

        /// <summary>
        /// Returns the raw value at a tick time by linear interpolation between the sample at or
        /// before it and the next one in the same block. Point 0 sits at start plus one sample. A
        /// time not covered by any block yields 0 when it falls exactly on a sample and otherwise
        /// interpolates between zeros. A time past the last point that is not exactly on it yields
        /// 0.
        /// </summary>
        private float CalculateDataValueForTime(long dataTime)
        {
            long pointIndex, pointTime;
            float ret, difference;
            float pointValue = 0f;
            float nextPointValue = 0f;
            long firstPointTime = graphData.dataInfo.startTimeUTCTicks + graphData.dataInfo.sampleTimeTicks;

            pointIndex = dataTime - firstPointTime;
            // Integer division truncates toward zero, so times just before the first point still
            // map to index 0 and, with a negative fraction, extrapolate backward.
            pointIndex /= graphData.dataInfo.sampleTimeTicks;
            pointTime = firstPointTime + pointIndex * graphData.dataInfo.sampleTimeTicks;

            if (graphData.dataBlocks != null)
            {
                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    if (pointIndex >= graphData.dataBlocks[block].dataStartIndex && pointIndex < graphData.dataBlocks[block].dataStartIndex + graphData.dataBlocks[block].data.Length)
                    {
                        pointValue = graphData.dataBlocks[block].data[pointIndex - graphData.dataBlocks[block].dataStartIndex].yRawValue;
                        nextPointValue = pointValue;
                        // At the final overall point, or in a one-point block, the next value
                        // equals the current one, so interpolation is flat.
                        if (pointIndex < graphData.dataInfo.length - 1 && graphData.dataBlocks[block].data.Length > 1)
                        {
                            nextPointValue = graphData.dataBlocks[block].data[pointIndex + 1 - graphData.dataBlocks[block].dataStartIndex].yRawValue;
                        }
                    }
                }

                // Example: start 0 and sample 900 put point 0 at 900; time 1350 gives index 0,
                // fraction 0.5 and, between 10 and 20, the value 15.
                if (dataTime == pointTime)
                {
                    ret = pointValue;
                }
                else if (pointIndex < graphData.dataInfo.length - 1)
                {
                    // interpolate between this point and the next
                    float fraction = (float)(dataTime - pointTime) / (float)graphData.dataInfo.sampleTimeTicks;
                    difference = nextPointValue - pointValue;
                    ret = fraction * difference;
                    ret += pointValue;
                }
                else
                {
                    ret = 0f;
                }
            }
            else
            {
                ret = 0f;
            }
            return ret;
        }

        /// <summary>
        /// Returns the single block's own array, not a copy, and only when there is exactly one
        /// block; otherwise null.
        /// </summary>
        private graphDataValue[] GetDataSet()
        {
            graphDataValue[] ret = null;
            if (graphData.dataBlocks != null && graphData.dataBlocks.Length == 1)
            {
                ret = graphData.dataBlocks[0].data;
            }
            return ret;
        }

        /// <summary>
        /// Builds a dense array of dataInfo.length points with every position first marked missing
        /// (flag 1), then copies each block's points into their absolute positions. Block positions
        /// must lie inside 0 to length − 1.
        /// </summary>
        private graphDataValue[] GetCompleteDataSet()
        {
            long length = 0;
            graphDataValue[] ret = null;
            if (graphData.dataBlocks != null && graphData.dataBlocks.Length != 0)
            {
                length = graphData.dataInfo.length;
                ret = new graphDataValue[length];
                for (int point = 0; point < length; point++)
                {
                    ret[point].dataFlag = 1;
                }
                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    if (graphData.dataBlocks[block].data.Length != 0)
                    {
                        for (int point = 0; point < graphData.dataBlocks[block].data.Length; point++)
                        {
                            ret[graphData.dataBlocks[block].dataStartIndex + point] = graphData.dataBlocks[block].data[point];
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Scans yValue from dataStartIndex to dataEndIndex inclusive, starting at block
        /// lastSearchBlock. It jumps over gaps to the next block's start and returns the last block
        /// that supplied a point, so a caller stepping through ranges in order can pass it back.
        /// With no points in range both outputs stay 0.
        /// </summary>
        public int GetMinMaxGraphDataYValues(int lastSearchBlock, long dataStartIndex, long dataEndIndex, out float minPointValue, out float maxPointValue)
        {
            minPointValue = 0f;
            maxPointValue = 0f;
            float value;
            long dataIndex = dataStartIndex;
            int lastBlock = lastSearchBlock;

            if (graphData.dataBlocks != null)
            {
                for (int block = lastSearchBlock; block < graphData.dataBlocks.Length && dataIndex <= dataEndIndex; block++)
                {
                    if (dataIndex < graphData.dataBlocks[block].dataStartIndex)
                    {
                        dataIndex = graphData.dataBlocks[block].dataStartIndex;
                    }
                    while (dataIndex >= graphData.dataBlocks[block].dataStartIndex
                        && dataIndex < graphData.dataBlocks[block].dataStartIndex + graphData.dataBlocks[block].data.Length
                        && dataIndex <= dataEndIndex)
                    {
                        lastBlock = block;
                        value = graphData.dataBlocks[block].data[dataIndex - graphData.dataBlocks[block].dataStartIndex].yValue;
                        // Bounds are seeded only when the first index itself holds a point; if the
                        // range starts in a gap, min and max start from 0.
                        if (dataIndex == dataStartIndex)
                        {
                            minPointValue = value;
                            maxPointValue = value;
                        }
                        else if (value < minPointValue)
                        {
                            minPointValue = value;
                        }
                        else if (value > maxPointValue)
                        {
                            maxPointValue = value;
                        }
                        dataIndex++;
                    }
                }
            }
            return lastBlock;
        }

        /// <summary>
        /// Same scan as GetMinMaxGraphDataYValues, also summing the values. The average divides by
        /// the whole index span, gaps included. Example: a span 0 to 9 holding 8 points averages
        /// total / 10.
        /// </summary>
        public int GetMinMaxAvgTotalGraphDataYValues(int lastSearchBlock, long dataStartIndex, long dataEndIndex, out float minPointValue, out float maxPointValue, out float avg, out double total)
        {
            minPointValue = 0f;
            maxPointValue = 0f;
            avg = 0f;
            total = 0d;
            float value;
            long dataIndex = dataStartIndex;
            int lastBlock = lastSearchBlock;
            long pointCount = dataEndIndex - dataStartIndex + 1;

            if (graphData.dataBlocks != null)
            {
                for (int block = lastSearchBlock; block < graphData.dataBlocks.Length && dataIndex <= dataEndIndex; block++)
                {
                    if (dataIndex < graphData.dataBlocks[block].dataStartIndex)
                    {
                        dataIndex = graphData.dataBlocks[block].dataStartIndex;
                    }
                    while (dataIndex >= graphData.dataBlocks[block].dataStartIndex
                        && dataIndex < graphData.dataBlocks[block].dataStartIndex + graphData.dataBlocks[block].data.Length
                        && dataIndex <= dataEndIndex)
                    {
                        lastBlock = block;
                        value = graphData.dataBlocks[block].data[dataIndex - graphData.dataBlocks[block].dataStartIndex].yValue;
                        total += value;
                        if (dataIndex == dataStartIndex)
                        {
                            minPointValue = value;
                            maxPointValue = value;
                        }
                        else if (value < minPointValue)
                        {
                            minPointValue = value;
                        }
                        else if (value > maxPointValue)
                        {
                            maxPointValue = value;
                        }
                        dataIndex++;
                    }
                }
            }
            avg = (float)(total / pointCount);
            return lastBlock;
        }

        /// <summary>
        /// Looks up a point from block 0 and discards the displayable flag.
        /// </summary>
        public graphDataValue GetGraphDataValue(long dataIndex)
        {
            bool pointDisplayable;
            return GetGraphDataValue(dataIndex, out pointDisplayable);
        }

        public graphDataValue GetGraphDataValue(long dataIndex, out bool pointDisplayable)
        {
            long startBlockSearchIndex = 0;
            return GetGraphDataValue(dataIndex, ref startBlockSearchIndex, out pointDisplayable);
        }

        /// <summary>
        /// Returns the point at an absolute index. It searches from startBlockSearchIndex and
        /// updates that index on a hit, so ascending lookups can resume where the last one stopped.
        /// A miss returns zero values with flag 1 and pointDisplayable false. For a miss the
        /// yDataTotal is carried from the nearest earlier block's last point, or from block 0's
        /// first point, so running totals stay flat across gaps.
        /// </summary>
        public graphDataValue GetGraphDataValue(long dataIndex, ref long startBlockSearchIndex, out bool pointDisplayable)
        {
            graphDataValue value;
            value.dataFlag = 1;
            value.yValue = 0f;
            value.yRawValue = 0f;
            value.xValue = 0f;
            value.yDataTotal = 0d;
            pointDisplayable = false;

            if (graphData.dataBlocks != null)
            {
                for (long block = startBlockSearchIndex; block < graphData.dataBlocks.Length; block++)
                {
                    if (dataIndex >= graphData.dataBlocks[block].dataStartIndex
                        && graphData.dataBlocks[block].data != null
                        && dataIndex < graphData.dataBlocks[block].dataStartIndex + graphData.dataBlocks[block].data.Length)
                    {
                        value = graphData.dataBlocks[block].data[dataIndex - graphData.dataBlocks[block].dataStartIndex];
                        startBlockSearchIndex = block;
                        // Setting block past the end ends the for loop after this match.
                        block = graphData.dataBlocks.Length + 1;
                        pointDisplayable = true;
                    }
                    else if (dataIndex >= graphData.dataBlocks[block].dataStartIndex
                        && dataIndex >= graphData.dataBlocks[block].dataStartIndex + graphData.dataBlocks[block].data.Length)
                    {
                        if (!pointDisplayable)
                        {
                            // carry the total from the last block that holds data
                            long previousBlock = block;
                            // Walks back over empty blocks, so the carried total comes from the
                            // last point actually stored at or before this block.
                            while (previousBlock >= 0 && graphData.dataBlocks[previousBlock].data.Length == 0)
                            {
                                previousBlock--;
                            }
                            if (previousBlock >= 0)
                            {
                                value.yDataTotal = graphData.dataBlocks[previousBlock].data[graphData.dataBlocks[previousBlock].data.Length - 1].yDataTotal;
                            }
                        }
                    }
                    else if (dataIndex < graphData.dataBlocks[block].dataStartIndex)
                    {
                        if (!pointDisplayable)
                        {
                            if (block > 0)
                            {
                                // A gap before this block takes the preceding block's final total;
                                // before the first block, that block's first total is used. The
                                // loop then stops, since later blocks start even further on.
                                block--;
                                value.yDataTotal = graphData.dataBlocks[block].data[graphData.dataBlocks[block].data.Length - 1].yDataTotal;
                            }
                            else
                            {
                                value.yDataTotal = graphData.dataBlocks[block].data[0].yDataTotal;
                            }
                        }
                        block = graphData.dataBlocks.Length;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Replaces every missing point (flag 1) with the next good point after it, across blocks.
        /// Points with no good point after them take the last good point before, or zeros if none
        /// exists. Filled points keep flag 1, so they still count as missing and never become
        /// lastGoodValue. Example: flags 0, 1, 1, 0 with values 5, ?, ?, 8 give 5, 8, 8, 8.
        /// </summary>
        public void InitialiseALLMissingDataValuesToNextGoodValues()
        {
            // The daylight-saving shift runs first, so filling also covers the gap positions it
            // marks as missing.
            if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Graph.displayDaylighSaving)
            {
                InitialiseDaylightSaving();
            }

            graphDataValue value;
            value.dataFlag = 1;
            value.yValue = 0f;
            value.yRawValue = 0f;
            value.xValue = 0f;
            value.yDataTotal = 0d;
            graphDataValue lastGoodValue;
            graphDataValue nextGoodValue = value;
            lastGoodValue.dataFlag = 1;
            lastGoodValue.yValue = 0f;
            lastGoodValue.yRawValue = 0f;
            lastGoodValue.xValue = 0f;
            lastGoodValue.yDataTotal = 0d;
            bool nextFound = false;
            long dataIndex = 0;
            long searchedToIndex = -1;

            if (graphData.dataBlocks != null)
            {
                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    for (dataIndex = graphData.dataBlocks[block].dataStartIndex; dataIndex < graphData.dataBlocks[block].dataStartIndex + graphData.dataBlocks[block].data.Length; dataIndex++)
                    {
                        value = graphData.dataBlocks[block].data[dataIndex - graphData.dataBlocks[block].dataStartIndex];
                        if (value.dataFlag == 1)
                        {
                            // searchedToIndex is the index where the last forward search stopped,
                            // so the missing points before it reuse the same nextGoodValue instead
                            // of scanning again.
                            if (dataIndex > searchedToIndex)
                            {
                                nextGoodValue = GetNextAvailableGraphDataValueAfterIndex(dataIndex, out nextFound, out searchedToIndex);
                                value = nextGoodValue;
                            }
                            else
                            {
                                value = nextGoodValue;
                            }

                            // The whole struct is copied, so yRawValue and yDataTotal of the donor
                            // point come along too.
                            if (nextFound)
                            {
                                value.dataFlag = 1;
                                graphData.dataBlocks[block].data[dataIndex - graphData.dataBlocks[block].dataStartIndex] = value;
                            }
                            else
                            {
                                lastGoodValue.dataFlag = 1;
                                graphData.dataBlocks[block].data[dataIndex - graphData.dataBlocks[block].dataStartIndex] = lastGoodValue;
                            }
                        }
                        else
                        {
                            lastGoodValue = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the local time zone's daylight-saving period for a year as sample indices relative
        /// to the data start, plus the clock shift in ticks. If no adjustment rule exists, all
        /// three outputs are 0.
        /// </summary>
        public void GetDaylightSavingForYear(int year, out long daylightStartIndex, out long daylightEndIndex, out long deltaticks)
        {
            deltaticks = 0;
            daylightStartIndex = 0;
            daylightEndIndex = 0;

            TimeZoneInfo.AdjustmentRule rule = DaylightSaving.GetAdjustmentRuleForYear(TimeZoneInfo.Local, year);
            if (rule != null)
            {
                deltaticks = rule.DaylightDelta.Ticks;
                DateTime daylightStart = DaylightSaving.GetDaylightTransitionStartForYear(rule, year);
                DateTime daylightEnd = DaylightSaving.GetDaylightTransitionEndForYear(rule, year);

                // southern hemisphere: daylight saving starts in the previous year
                if (daylightEnd.Month < daylightStart.Month)
                {
                    // Takes the start transition from the previous year; the second month check
                    // then moves the year back, so the end comes from the requested year and the
                    // pair brackets one continuous period.
                    year--;
                }
                daylightStart = DaylightSaving.GetDaylightTransitionStartForYear(rule, year);
                if (daylightEnd.Month < daylightStart.Month)
                {
                    year++;
                }
                daylightEnd = DaylightSaving.GetDaylightTransitionEndForYear(rule, year);

                DateTime dataStartTime = new DateTime(graphData.dataInfo.startTimeUTCTicks);
                // The stored start ticks are moved forward 1600 years before the conversion, and
                // both transition dates are converted with ToFileTimeUtc, so the differences are
                // tick counts on one scale that become sample indices after dividing by the sample
                // time.
                dataStartTime = dataStartTime.AddYears(1600);

                daylightStartIndex = daylightStart.ToFileTimeUtc() - dataStartTime.ToFileTimeUtc();
                daylightEndIndex = daylightEnd.ToFileTimeUtc() - dataStartTime.ToFileTimeUtc();
                daylightStartIndex = daylightStartIndex / graphData.dataInfo.sampleTimeTicks;
                daylightEndIndex = daylightEndIndex / graphData.dataInfo.sampleTimeTicks;
            }
        }

        /// <summary>
        /// For each block it finds the daylight period for the block's year and trying up to two
        /// later years when that period has already ended. It moves the samples inside each period
        /// later by the daylight delta and marks the positions this vacates as missing. When a
        /// block starts inside a period, the block is re-aligned by pointShift. The first block's
        /// shift is finally applied to every block index and to the start time, so the same ticks
        /// stay on the same samples.
        /// </summary>
        public void InitialiseDaylightSaving()
        {
            if (graphData.dataBlocks != null)
            {
                long pointShift = 0;
                long startTimeShiftTicks = 0;
                long startIndexShift = 0;

                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    long blockStartTicks = graphData.dataBlocks[block].dataStartIndex * graphData.dataInfo.sampleTimeTicks;
                    DateTime blockStartTime = new DateTime(graphData.dataInfo.startTimeUTCTicks + blockStartTicks);
                    blockStartTime = blockStartTime.AddYears(1600);
                    int year = blockStartTime.Year;
                    long daylightStartIndex, daylightEndIndex, deltaTicks;
                    GetDaylightSavingForYear(year, out daylightStartIndex, out daylightEndIndex, out deltaTicks);

                    graphDataValue[] newData;
                    long deltaPoints, index;

                    for (int attempt = 0; attempt < 2; attempt++)
                    {
                        if (daylightEndIndex <= 0)
                        {
                            year++;
                            GetDaylightSavingForYear(year, out daylightStartIndex, out daylightEndIndex, out deltaTicks);
                        }
                    }

                    deltaPoints = deltaTicks / graphData.dataInfo.sampleTimeTicks;
                    pointShift = 0;
                    // A block that starts inside a period is shifted by the delta, or by start +
                    // delta when that is smaller, meaning only the part of the delta reaching past
                    // the block's start.
                    if (daylightStartIndex < 0 && daylightEndIndex > 0)
                    {
                        pointShift = deltaPoints;
                        if (daylightStartIndex + deltaPoints > 0)
                        {
                            pointShift = daylightStartIndex + deltaPoints;
                        }
                    }

                    // The copy is longer by pointShift, and its extra trailing positions are
                    // marked missing, so shifted points have room.
                    newData = new graphDataValue[graphData.dataBlocks[block].data.Length + pointShift];
                    for (long copyIndex = 0; copyIndex < newData.Length; copyIndex++)
                    {
                        if (copyIndex < graphData.dataBlocks[block].data.Length)
                        {
                            newData[copyIndex] = graphData.dataBlocks[block].data[copyIndex];
                        }
                        else
                        {
                            newData[copyIndex].dataFlag = 1;
                        }
                    }

                    // Handles one daylight period per pass and then moves to the next year; it
                    // ends when a period starts past the copy or no rule is found, which makes
                    // deltaTicks 0.
                    while (daylightStartIndex < newData.Length && deltaTicks != 0)
                    {
                        index = daylightEndIndex > newData.Length ? newData.Length : daylightEndIndex;

                        // move the daylight saving period forward by the delta
                        for (; index >= daylightStartIndex + deltaPoints && index >= 0; index--)
                        {
                            if (index - deltaPoints >= 0 && index < newData.Length)
                            {
                                newData[index] = newData[index - deltaPoints];
                            }
                        }

                        // and mark the gap it leaves as missing
                        for (; index >= daylightStartIndex && index >= 0; index--)
                        {
                            newData[index].dataFlag = 1;
                        }

                        year++;
                        GetDaylightSavingForYear(year, out daylightStartIndex, out daylightEndIndex, out deltaTicks);
                    }

                    // With a start shift, the block keeps its original length, reading from the
                    // copy offset by pointShift, and its start index grows by the same amount.
                    if (pointShift > 0)
                    {
                        for (index = 0; index < graphData.dataBlocks[block].data.Length; index++)
                        {
                            graphData.dataBlocks[block].data[index] = newData[index + pointShift];
                        }
                        graphData.dataBlocks[block].dataStartIndex += pointShift;
                        if (block == 0)
                        {
                            startTimeShiftTicks = pointShift * graphData.dataInfo.sampleTimeTicks;
                            startIndexShift = pointShift;
                        }
                    }
                    else
                    {
                        graphData.dataBlocks[block].data = newData;
                    }
                }

                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    graphData.dataBlocks[block].dataStartIndex -= startIndexShift;
                }
                graphData.dataInfo.startTimeUTCTicks += startTimeShiftTicks;
            }
        }

        /// <summary>
        /// Returns the first point at or after dataIndex whose flag is not 1, continuing into later
        /// blocks from their starts. missingDataValueIndex ends at the last index inspected, which
        /// is the good point or the end of the scan. The search begins only if dataIndex lies
        /// inside some block; otherwise nothing is found and zeros with flag 1 are returned.
        /// </summary>
        public graphDataValue GetNextAvailableGraphDataValueAfterIndex(long dataIndex, out bool pointDisplayable, out long missingDataValueIndex)
        {
            graphDataValue value;
            value.dataFlag = 1;
            value.yValue = 0f;
            value.yRawValue = 0f;
            value.xValue = 0f;
            value.yDataTotal = 0d;
            pointDisplayable = false;
            missingDataValueIndex = 0;
            bool searchStarted = false;

            if (graphData.dataBlocks != null)
            {
                for (int block = 0; block < graphData.dataBlocks.Length && !pointDisplayable; block++)
                {
                    if (searchStarted)
                    {
                        dataIndex = graphData.dataBlocks[block].dataStartIndex;
                    }
                    while (dataIndex >= graphData.dataBlocks[block].dataStartIndex
                        && dataIndex < graphData.dataBlocks[block].dataStartIndex + graphData.dataBlocks[block].data.Length
                        && !pointDisplayable)
                    {
                        searchStarted = true;
                        value = graphData.dataBlocks[block].data[dataIndex - graphData.dataBlocks[block].dataStartIndex];
                        missingDataValueIndex = dataIndex;
                        if (value.dataFlag == 1)
                        {
                            dataIndex++;
                        }
                        else
                        {
                            pointDisplayable = true;
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Checks from block 0 whether an absolute index holds data.
        /// </summary>
        public bool PointDisplayable(long dataIndex)
        {
            long startBlockSearchIndex = 0;
            return PointDisplayable(dataIndex, startBlockSearchIndex);
        }

        /// <summary>
        /// True when the index lies inside a block at or after startBlockSearchIndex. The scan
        /// stops at the first block that ends beyond the index, so blocks must be in ascending
        /// order for the result to hold.
        /// </summary>
        public bool PointDisplayable(long dataIndex, long startBlockSearchIndex)
        {
            bool ret = false;
            if (graphData.dataBlocks != null)
            {
                for (long block = startBlockSearchIndex; block < graphData.dataBlocks.Length; block++)
                {
                    if (dataIndex >= graphData.dataBlocks[block].dataStartIndex && dataIndex < graphData.dataBlocks[block].dataStartIndex + graphData.dataBlocks[block].data.Length)
                    {
                        ret = true;
                        block = graphData.dataBlocks.Length + 1;
                    }
                    else if (dataIndex < graphData.dataBlocks[block].dataStartIndex + graphData.dataBlocks[block].data.Length)
                    {
                        block = graphData.dataBlocks.Length + 1;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Sums the lengths of all blocks; every block's data must be non-null.
        /// </summary>
        public void GetDataBlocksDataPointCount(out long pointCount, out long blockCount)
        {
            pointCount = 0;
            blockCount = 0;
            if (graphData.dataBlocks != null)
            {
                blockCount = graphData.dataBlocks.Length;
                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    pointCount += graphData.dataBlocks[block].data.Length;
                }
            }
        }

        /// <summary>
        /// Maps a position in a compressed grid to an absolute index. The grid lays blocks back to
        /// back, with one slot before each block after the first that maps to -1 (the gridIndex
        /// decrement per block). Example: blocks at 0 (10 points) and 20 (5 points): grid 10 gives
        /// -1, grid 11 gives 20, and grid 12 gives 21. Positions past the end also give -1, and the
        /// method always returns true.
        /// </summary>
        public bool GetRealDataIndexForCompressedGridIndex(int gridIndex, out long realIndex)
        {
            long gridPointCount = 0;
            realIndex = -1;
            if (graphData.dataBlocks != null)
            {
                for (int block = 0; block < graphData.dataBlocks.Length; block++)
                {
                    if (gridIndex >= gridPointCount && gridIndex < gridPointCount + graphData.dataBlocks[block].data.Length)
                    {
                        realIndex = graphData.dataBlocks[block].dataStartIndex;
                        realIndex += gridIndex - gridPointCount;
                        gridPointCount += graphData.dataBlocks[block].data.Length;
                        block = graphData.dataBlocks.Length;
                    }
                    else if (gridIndex < gridPointCount)
                    {
                        realIndex = -1;
                        block = graphData.dataBlocks.Length;
                    }
                    else
                    {
                        gridPointCount += graphData.dataBlocks[block].data.Length;
                    }
                    gridIndex--;
                }
            }
            return true;
        }

        /// <summary>
        /// Converts an absolute index to its compressed position (points in earlier blocks plus the
        /// offset in its own block) and the block number. Example with blocks at 0 (10 points) and
        /// 20 (5 points): 22 gives 12 in block 1. An index in a gap returns false with the position
        /// of the last point before it, so 15 gives 9; before the first block it gives -1.
        /// </summary>
        public bool GetDataIndexBlockAndDataBlockPointIndex(long dataIndex, out long actualDataIndex, out long blockNumber)
        {
            bool found = false;
            actualDataIndex = 0;
            blockNumber = 0;
            bool done = false;

            if (graphData.dataBlocks != null)
            {
                for (int block = 0; block < graphData.dataBlocks.Length && !done; block++)
                {
                    blockNumber = block;
                    if (dataIndex >= graphData.dataBlocks[block].dataStartIndex && dataIndex < graphData.dataBlocks[block].data.Length + graphData.dataBlocks[block].dataStartIndex)
                    {
                        actualDataIndex += dataIndex - graphData.dataBlocks[block].dataStartIndex;
                        found = true;
                        done = true;
                    }
                    else if (dataIndex < graphData.dataBlocks[block].dataStartIndex)
                    {
                        done = true;
                    }
                    else
                    {
                        actualDataIndex += graphData.dataBlocks[block].data.Length;
                    }
                }
            }
            if (!found)
            {
                actualDataIndex -= 1;
            }
            return found;
        }

        /// <summary>
        /// Starts from the graph-level coordinates, and only blocks with both coordinates non-zero
        /// can replace them. The result is the positioned block that holds the index, or else the
        /// first positioned block after it, or else the last positioned block before it. Returns
        /// whether any positioned block was seen.
        /// </summary>
        public bool GetDataIndexLatLong(long dataIndex, out double latitude, out double longitude)
        {
            bool done = false;
            bool found = false;
            latitude = graphData.latitude;
            longitude = graphData.longitude;

            if (graphData.dataBlocks != null)
            {
                for (int block = 0; block < graphData.dataBlocks.Length && !done; block++)
                {
                    if (graphData.dataBlocks[block].latitude != 0d && graphData.dataBlocks[block].longitude != 0d)
                    {
                        latitude = graphData.dataBlocks[block].latitude;
                        longitude = graphData.dataBlocks[block].longitude;
                        found = true;
                        if (dataIndex >= graphData.dataBlocks[block].dataStartIndex && dataIndex < graphData.dataBlocks[block].data.Length + graphData.dataBlocks[block].dataStartIndex)
                        {
                            done = true;
                        }
                        else if (dataIndex < graphData.dataBlocks[block].dataStartIndex)
                        {
                            done = true;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Searches from block 0 and discards the block number found.
        /// </summary>
        public long GetFirstBlockPointIndexFromIndex(long dataIndex)
        {
            long blockIndex = 0;
            return GetFirstBlockPointIndexFromIndex(dataIndex, ref blockIndex);
        }

        /// <summary>
        /// Returns dataIndex itself if it lies in a block, otherwise the start of the first block
        /// beginning after it, or -1 when none does; blockIndex is set to that block. Example with
        /// blocks at 0 (10 points) and 20 (5 points): 5 gives 5, 12 gives 20, and 30 gives -1.
        /// </summary>
        public long GetFirstBlockPointIndexFromIndex(long dataIndex, ref long blockIndex)
        {
            long ret = -1;
            if (graphData.dataBlocks != null)
            {
                for (long block = blockIndex; block < graphData.dataBlocks.Length && ret == -1; block++)
                {
                    if (dataIndex >= graphData.dataBlocks[block].dataStartIndex && dataIndex < graphData.dataBlocks[block].data.Length + graphData.dataBlocks[block].dataStartIndex)
                    {
                        ret = dataIndex;
                        blockIndex = block;
                    }
                    else if (graphData.dataBlocks[block].dataStartIndex >= dataIndex)
                    {
                        ret = graphData.dataBlocks[block].dataStartIndex;
                        blockIndex = block;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Sets the shared cursor and end index, then returns the first run, so this must be called
        /// before any CreateNextDataSetForRange.
        /// </summary>
        public graphDataValue[] CreateFirstDataSetForRange(long startPointIndex, long length, out long blockDataStartIndex)
        {
            createDataSetStartIndex = startPointIndex;
            createDataSetLengh = length;
            return CreateNextDataSetForRange(out blockDataStartIndex);
        }

        /// <summary>
        /// Returns the next run of consecutive stored points before the end index, and sets
        /// blockDataStartIndex to the run's first absolute index; it returns null when no data
        /// remains. Example with blocks at 0 (10 points) and 20 (5 points) and end 25: the first
        /// call gives 10 points from 0, the next 5 points from 20, and the third null.
        /// </summary>
        public graphDataValue[] CreateNextDataSetForRange(out long blockDataStartIndex)
        {
            graphDataValue[] ret = null;
            blockDataStartIndex = 0;
            long dataIndex;
            bool done = false;
            bool pointDisplayable;
            long pointCount = 0;

            // Moves the cursor over any gap to the next stored point, so runs never begin in a
            // gap.
            createDataSetStartIndex = GetFirstBlockPointIndexFromIndex(createDataSetStartIndex);
            if (createDataSetStartIndex >= 0)
            {
                // count the run of displayable points
                for (dataIndex = createDataSetStartIndex; dataIndex < createDataSetLengh && !done; dataIndex++)
                {
                    GetGraphDataValue(dataIndex, out pointDisplayable);
                    if (pointDisplayable)
                    {
                        pointCount++;
                    }
                    else if (pointCount > 0)
                    {
                        done = true;
                    }
                }

                // Second pass copies the run counted above; the count and copy stop at the same
                // point, so the array is filled exactly.
                if (pointCount > 0)
                {
                    ret = new graphDataValue[pointCount];
                    pointCount = 0;
                    done = false;
                    bool startFound = false;
                    for (dataIndex = createDataSetStartIndex; dataIndex < createDataSetLengh && !done; dataIndex++)
                    {
                        graphDataValue value = GetGraphDataValue(dataIndex, out pointDisplayable);
                        if (pointDisplayable)
                        {
                            if (!startFound)
                            {
                                blockDataStartIndex = dataIndex;
                                startFound = true;
                            }
                            ret[pointCount] = value;
                            pointCount++;
                        }
                        else if (pointCount > 0)
                        {
                            done = true;
                        }
                    }
                }
                // The loop increments after setting done, so the cursor lands one past the first
                // gap index; the next call skips ahead to the following block anyway.
                createDataSetStartIndex = dataIndex;
            }
            return ret;
        }

        /// <summary>
        /// Calibration for one sensor. Thousandths fields hold values multiplied by 1000 and
        /// truncated, as the Adjust methods store them and the conversions divide them back. The
        /// analogue X and Y tables feed PressCal, with the shift applied to the Y steps only. Copy
        /// copies every field.
        /// </summary>
        public struct graphDataCalibration
        {
            public int sensorTypeCode;
            public string sensorName;
            public GraphCalibrationType calMode;
            public float loggerCalX;
            public float loggerCalY;
            public ushort analogueCalibrationPointCount;
            public ushort analogueCalibrationFSD;
            public ushort analogueCalibrationShiftValue;
            public ushort analogueCalibrationX0;
            public ushort analogueCalibrationX1;
            public ushort analogueCalibrationX2;
            public ushort analogueCalibrationX3;
            public ushort analogueCalibrationX4;
            public ushort analogueCalibrationY0;
            public ushort analogueCalibrationY1;
            public ushort analogueCalibrationY2;
            public ushort analogueCalibrationY3;
            public ushort analogueCalibrationY4;
            public int transducerDigitalUnitsPulseThousandths;
            public int transducerOffsetThousandths;
            public int transducerAnalogX;
            public int transducerAnalogY;
            public int transducermAmVEngUnitsValueLowThousandths;
            public int transducermAmVEngUnitsValueHighThousandths;
            public int transducermAmVEngUnits;
            public int transducermAmVRawValueLow;
            public int transducermAmVRawValueHigh;

            public void Copy(ref graphDataCalibration from)
            {
                sensorTypeCode = from.sensorTypeCode;
                sensorName = from.sensorName;
                calMode = from.calMode;
                loggerCalX = from.loggerCalX;
                loggerCalY = from.loggerCalY;
                analogueCalibrationPointCount = from.analogueCalibrationPointCount;
                analogueCalibrationFSD = from.analogueCalibrationFSD;
                analogueCalibrationShiftValue = from.analogueCalibrationShiftValue;
                analogueCalibrationX0 = from.analogueCalibrationX0;
                analogueCalibrationX1 = from.analogueCalibrationX1;
                analogueCalibrationX2 = from.analogueCalibrationX2;
                analogueCalibrationX3 = from.analogueCalibrationX3;
                analogueCalibrationX4 = from.analogueCalibrationX4;
                analogueCalibrationY0 = from.analogueCalibrationY0;
                analogueCalibrationY1 = from.analogueCalibrationY1;
                analogueCalibrationY2 = from.analogueCalibrationY2;
                analogueCalibrationY3 = from.analogueCalibrationY3;
                analogueCalibrationY4 = from.analogueCalibrationY4;
                transducerDigitalUnitsPulseThousandths = from.transducerDigitalUnitsPulseThousandths;
                transducerOffsetThousandths = from.transducerOffsetThousandths;
                transducerAnalogX = from.transducerAnalogX;
                transducerAnalogY = from.transducerAnalogY;
                transducermAmVEngUnitsValueLowThousandths = from.transducermAmVEngUnitsValueLowThousandths;
                transducermAmVEngUnitsValueHighThousandths = from.transducermAmVEngUnitsValueHighThousandths;
                transducermAmVEngUnits = from.transducermAmVEngUnits;
                transducermAmVRawValueLow = from.transducermAmVRawValueLow;
                transducermAmVRawValueHigh = from.transducermAmVRawValueHigh;
            }
        }

        /// <summary>
        /// Display unit relative to base: display = base × unitFactorX / unitFactorY + unitOffset,
        /// as GetUnitValueFromCurrentBaseValue computes.
        /// </summary>
        public struct graphDataUnit
        {
            public string unitName;
            public float unitFactorX;
            public float unitFactorY;
            public float unitOffset;

            public void Copy(ref graphDataUnit from)
            {
                unitName = from.unitName;
                unitFactorX = from.unitFactorX;
                unitFactorY = from.unitFactorY;
                unitOffset = from.unitOffset;
            }
        }

        /// <summary>
        /// Length, value range, time span and meter reading of the current data. Copy takes the
        /// main and meter fields but leaves meterBackupInitialised and the meter backup fields as
        /// they were.
        /// </summary>
        public struct graphDataInfo
        {
            public long length;
            public float yDataMaxValue;
            public float yDataMinValue;
            public float yDataAvgValue;
            public long startTimeUTCTicks;
            public long sampleTimeTicks;
            public long graphEndTimeUTCTicks;
            public long meterReadPulses;
            public double meterRead;
            public long meterReadPulsesTimeUTCTicks;
            public long meterReadPointIndex;
            public bool meterBackupInitialised;
            public long meterReadPulsesBackup;
            public double meterReadBackup;
            public long meterReadPulsesTimeUTCTicksBackup;
            public long meterReadPointIndexBackup;

            public void Copy(ref graphDataInfo from)
            {
                length = from.length;
                yDataMaxValue = from.yDataMaxValue;
                yDataMinValue = from.yDataMinValue;
                yDataAvgValue = from.yDataAvgValue;
                startTimeUTCTicks = from.startTimeUTCTicks;
                sampleTimeTicks = from.sampleTimeTicks;
                graphEndTimeUTCTicks = from.graphEndTimeUTCTicks;
                meterReadPulses = from.meterReadPulses;
                meterReadPulsesTimeUTCTicks = from.meterReadPulsesTimeUTCTicks;
                meterReadPointIndex = from.meterReadPointIndex;
                meterRead = from.meterRead;
            }
        }

        /// <summary>
        /// With none, CreateUnitData leaves each yValue equal to its raw value.
        /// </summary>
        public enum GraphCalibrationType
        {
            analogue,
            digital,
            ma420,
            none,
        }

        /// <summary>
        /// Only RawData makes CreateUnitData rebuild yValue from yRawValue.
        /// </summary>
        public enum GraphDataSource
        {
            RawData,
            LocationUnitData,
            FunctionUnitData,
            DerivedUnitData,
        }

        /// <summary>
        /// Holds every setting and sample of one graph. Assigning this struct copies the array
        /// references, not the arrays, so block arrays are shared unless they are reallocated, as
        /// Copy does.
        /// </summary>
        public struct GraphDataStruct
        {
            public string filename;
            public int fileNumber;
            public string locationName;
            public string graphTitle;
            public GraphLineType graphLineType;
            public GraphDataType dataType;
            public GraphDataSource dataSource;
            public GraphText graphText;
            public bool displayBlocksAsSingleRecording;
            public double longitude;
            public double latitude;
            /// <summary>
            /// Searches stop early at the first block lying past the index sought, so blocks are
            /// expected in ascending dataStartIndex order without overlap.
            /// </summary>
            public graphDataBlock[] dataBlocks;
            public graphDataInfo dataInfo;
            /// <summary>
            /// Original blocks and info recorded before the first resampling, which later rate
            /// changes restore before resampling again.
            /// </summary>
            public graphDataBlock[] sourceDataBackupBlocks;
            public graphDataInfo sourceDataInfoBackup;
            public bool sourceDataInfoBackupInitialised;
            public float xDataMinValue;
            public float xDataMaxValue;
            public graphDataCalibration dataCalibration;
            public graphDataCalibration dataCalibrationBackup;
            public bool dataCalibrationBackupInitialised;
            public graphDataUnit dataUnits;
            public string axisFormatString;
            public string axisNameX;
            public string axisNameY;
            public yAxisLevelLineStruct[] levelLineY;
            public xAxisLevelLineStruct[] levelLineX;
            public bool allowDataUpdate;
            public ReportConfigStruct reportConfig;
            public byte csq;
            public byte batteryTenths;
        }

        /// <summary>
        /// InitialiseGraphData treats DataSeries and Data alike and gives every other type the
        /// time-series defaults.
        /// </summary>
        public enum GraphDataType
        {
            TimeSeries,
            DataSeries,
            Time,
            Data,
        }

        public enum GraphLineType
        {
            Line,
            LineFilled,
            StepLine,
            StepLineFilled,
            Bar,
            BarSpaced,
            Points,
            Ribbon,
        }

        public struct ReportConfigStruct
        {
            public string configFilename;
            public int hardwareChannel;
            public ReportDG2ConfigStruct reportDG2Config;
            public ReportExceedanceConfigStruct reportExceedanceConfig;
        }

        public struct ReportDG2ConfigStruct
        {
            public float levelOP2;
            public float levelDG2;
        }

        public struct ReportExceedanceConfigStruct
        {
            public float lowExceedanceLow;
            public float lowExceedanceHigh;
            public float highExceedanceLow;
            public float highExceedanceHigh;
        }

        public struct XDataAxisTextStruct
        {
            public string string1;
            public string string2;
        }

        /// <summary>
        /// One run of consecutive samples starting at absolute index dataStartIndex. Zero latitude
        /// or longitude counts as "no position" in GetDataIndexLatLong.
        /// </summary>
        public struct graphDataBlock
        {
            public long dataStartIndex;
            public double longitude;
            public double latitude;
            public graphDataValue[] data;
        }

        /// <summary>
        /// A dataFlag of 1 marks a missing point for the fill, dense-set and lookup methods; its
        /// other bits drive the highlight lists. yDataTotal holds the running total aligned to the
        /// meter reading.
        /// </summary>
        public struct graphDataValue
        {
            public float yRawValue;
            public float yValue;
            public float xValue;
            public double yDataTotal;
            public ushort dataFlag;
        }

        public struct xAxisLevelLineStruct
        {
            public bool enable;
            public int valueType;
            public long lineTimeValue;
            public float lineActualValue;
            public string text;
            public int textPositionY;
            public short regionTop;
            public short regionBottom;
            public short regionLeftLeft;
            public short regionRightLeft;
            public short regionLeftRight;
            public short regionRightRight;
            public bool textLeftOfLine;
        }

        public struct yAxisLevelLineStruct
        {
            public bool enable;
            public float value;
            public string text;
            public bool shadeLow;
            public bool shadeHigh;
            public int textPositionX;
            public short regionLeft;
            public short regionRight;
            public short regionTopAbove;
            public short regionBottomAbove;
            public short regionTopBelow;
            public short regionBottomBelow;
            public bool textAboveLine;
            public Color colour;
            public int width;
        }
    }
}
