/*
 * Tests for the NorveTor graph control. Each one builds a time series, shows the control on a real
 * form, and then checks it. Rendering goes through documentPrintPage into a bitmap, so pixels can
 * be tested against the plot area and axis scaling read through reflection. Other tests check the
 * visible time range after zooming, and how samples move on the time axis when the local clocks go
 * forward. The daylight-saving test sets the process-wide TZ variable, so it runs in a collection
 * with parallel runs disabled.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using norvetor;
using Xunit;

namespace Tests
{
    public class GraphControlTests
    {
        /// <summary>
        /// One sample every 15 minutes, in 100 ns ticks; 96 samples span one day.
        /// </summary>
        private static readonly long Sample = 15 * 60 * timeConvert.TimeCoversions.tickSecond;

        // File-time ticks (from 1601), as the database loader gives them.
        private static long FileTicks(DateTime utc)
        {
            return utc.ToFileTimeUtc();
        }

        private static NorveTorData Series(DateTime startUtc, int count, Func<int, float> value)
        {
            NorveTorData data = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "Time");
            // All samples go in one data block, with unit calibration and unit factors and a
            // digital calibration mode.
            data.graphData.dataBlocks = new NorveTorData.graphDataBlock[1];
            data.graphData.dataBlocks[0].data = new NorveTorData.graphDataValue[count];
            for (int i = 0; i < count; i++)
            {
                data.graphData.dataBlocks[0].data[i].yRawValue = value(i);
            }
            data.graphData.dataInfo.length = count;
            data.graphData.dataInfo.startTimeUTCTicks = FileTicks(startUtc);
            data.graphData.dataInfo.sampleTimeTicks = Sample;
            // The end time is one sample past the last, so 192 samples give start + 2 days, which
            // the zoom test expects as the full right edge.
            data.graphData.dataInfo.graphEndTimeUTCTicks = data.graphData.dataInfo.startTimeUTCTicks + count * Sample;
            data.graphData.dataCalibration.loggerCalX = 1f;
            data.graphData.dataCalibration.loggerCalY = 1f;
            data.graphData.dataCalibration.calMode = NorveTorData.GraphCalibrationType.digital;
            data.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths = 1000;
            data.graphData.dataUnits.unitFactorX = 1f;
            data.graphData.dataUnits.unitFactorY = 1f;
            data.graphData.graphTitle = "Series";
            data.CreateUnitData();
            return data;
        }

        private static void OnShownGraph(NorveTorData data, Action<NorveTor, int> check)
        {
            // The form is placed at 0,0 with a fixed 600×400 client area, so every run uses the
            // same layout.
            Form form = new Form();
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(0, 0);
            form.ClientSize = new Size(600, 400);
            NorveTor graph = new NorveTor();
            // Not docked: Mono gives an undocked control its pre-dock size (none), and
            // documentPrintPage undocks the control while it draws.
            graph.Size = form.ClientSize;
            form.Controls.Add(graph);
            Exception failure = null;
            // The checks run in Shown, once the form and the control exist on screen with their
            // final size.
            form.Shown += (s, e) =>
            {
                try
                {
                    graph.OnCreate();
                    int number;
                    graph.AddGraphData(data, out number);
                    graph.NewGraphData(number);
                    graph.Refresh();
                    check(graph, number);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                // Closing the form ends Application.Run whether or not the check passed.
                form.Close();
            };
            Application.Run(form);
            form.Dispose();
            if (failure != null)
            {
                throw new Exception("graph check failed", failure);
            }
        }

        [Fact]
        public void DrawnSeriesLiesOnItsAxesInsideThePlotArea()
        {
            // A ramp from 10 to 90 over a day of 15 minute samples.
            NorveTorData data = Series(new DateTime(2021, 6, 1, 0, 0, 0, DateTimeKind.Utc), 96, i => 10f + 80f * i / 95f);

            OnShownGraph(data, (graph, number) =>
            {
                Bitmap page = new Bitmap(graph.Width, graph.Height);
                using (Graphics gr = Graphics.FromImage(page))
                {
                    // Page size = control size, so the layout is the one drawn on screen.
                    Rectangle margins = new Rectangle(0, 0, graph.Width, graph.Height + 2);
                    // The layout is drawn onto the bitmap, not the screen, so its pixels can be
                    // read back afterwards.
                    graph.documentPrintPage(graph, new PrintPageEventArgs(gr, margins, margins, null), 0, 0);
                }

                // The plot rectangle is a private field, so it is read by reflection.
                basicRegion.BasicRegion plot = (basicRegion.BasicRegion)typeof(NorveTor)
                    .GetField("mGraphRegion", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph);
                GraphYVisibleStruct y = data.mGraphDataStatus.graphYVisible;
                int colour = graph.GetGraphColor(number).ToArgb();

                // X maps a sample's time linearly from visibleTimeMin..visibleTimeMax onto
                // plot.left..plot.right. Y subtracts value × scaling from the zero offset, because
                // pixel rows grow downward.
                Func<int, Point> pixelOf = i => new Point(
                    plot.left + (int)((data.graphData.dataInfo.startTimeUTCTicks + i * Sample - graph.mGraphSize.visibleTimeMin)
                        * (double)(plot.right - plot.left) / (graph.mGraphSize.visibleTimeMax - graph.mGraphSize.visibleTimeMin)),
                    (int)(y.y0PixelOffset - data.graphData.dataBlocks[0].data[i].yValue * y.yPixelScalingFactor));
                // A 5×5 search around the expected point allows for rounding and line width.
                Func<Point, bool> seriesNear = p =>
                {
                    for (int dx = -2; dx <= 2; dx++)
                        for (int dy = -2; dy <= 2; dy++)
                            if (page.GetPixel(p.X + dx, p.Y + dy).ToArgb() == colour) return true;
                    return false;
                };
                // Samples 2 and 93 are checked instead of the end points, which may sit on the
                // plot edge.
                Assert.True(seriesNear(pixelOf(2)), "near the start");
                Assert.True(seriesNear(pixelOf(93)), "near the end");
                // The values run bottom left to top right.
                Assert.True(pixelOf(93).Y < pixelOf(2).Y && pixelOf(93).X > pixelOf(2).X);

                // Every pixel of the series colour outside the plot and the key counts as drawing
                // in the wrong place.
                int outside = 0;
                for (int x = 0; x < page.Width; x++)
                {
                    for (int py = 0; py < page.Height; py++)
                    {
                        bool inPlot = x >= plot.left && x <= plot.right && py >= plot.top && py <= plot.bottom;
                        // The colour key of the series sits left of the plot, under the value axis.
                        bool inKey = x < plot.left && py > plot.bottom;
                        if (!inPlot && !inKey && page.GetPixel(x, py).ToArgb() == colour) outside++;
                    }
                }
                Assert.Equal(0, outside);
            });
        }

        [Fact]
        public void ZoomInShowsTheChosenTimesAndZoomOutTheWholeSeries()
        {
            DateTime start = new DateTime(2021, 6, 1, 0, 0, 0, DateTimeKind.Utc);
            NorveTorData data = Series(start, 192, i => (float)Math.Sin(i / 10.0));

            OnShownGraph(data, (graph, number) =>
            {
                long fullMin = graph.mGraphSize.visibleTimeMin;
                long fullMax = graph.mGraphSize.visibleTimeMax;
                // With 192 samples, the full view runs from one sample before the start to start +
                // 2 days.
                Assert.Equal(FileTicks(start) - Sample, fullMin);
                Assert.Equal(FileTicks(start.AddDays(2)), fullMax);

                long from = FileTicks(start.AddHours(6));
                long to = FileTicks(start.AddHours(18));
                // The Y range passed in is the current display range, so only the time range
                // changes.
                graph.ZoomIn(from, to, data.mGraphDataStatus.displayYMinValue, data.mGraphDataStatus.displayYMaxValue);
                Assert.Equal(from, graph.mGraphSize.visibleTimeMin);
                Assert.Equal(to, graph.mGraphSize.visibleTimeMax);

                // Zooming out must restore exactly the full range recorded before the zoom.
                graph.ZoomOut();
                Assert.Equal(fullMin, graph.mGraphSize.visibleTimeMin);
                Assert.Equal(fullMax, graph.mGraphSize.visibleTimeMax);
            });
        }
    }

    /// <summary>
    /// TZ changes affect the whole process, so tests in this collection do not run in parallel with
    /// each other.
    /// </summary>
    [CollectionDefinition("Local time zone", DisableParallelization = true)]
    public class LocalTimeZoneCollection
    {
    }

    [Collection("Local time zone")]
    public class GraphDaylightSavingTests
    {
        [Fact]
        public void SamplesAfterTheClocksGoForwardMoveOneHourLaterOnTheTimeAxis()
        {
            string savedZone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Europe/London");
            // Clearing the cache makes TimeZoneInfo read the local zone again from the new TZ.
            TimeZoneInfo.ClearCachedData();
            try
            {
                // Hourly samples 0..5 from midnight UTC on 28 March 2021; British Summer Time
                // starts at 01:00 UTC that day.
                NorveTorData data = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "Time");
                data.graphData.dataBlocks = new NorveTorData.graphDataBlock[1];
                data.graphData.dataBlocks[0].data = new NorveTorData.graphDataValue[6];
                for (int i = 0; i < 6; i++)
                {
                    // yValue is set directly, so the values checked below are the samples
                    // themselves.
                    data.graphData.dataBlocks[0].data[i].yValue = i;
                }
                data.graphData.dataInfo.length = 6;
                data.graphData.dataInfo.startTimeUTCTicks = new DateTime(2021, 3, 28, 0, 0, 0, DateTimeKind.Utc).ToFileTimeUtc();
                data.graphData.dataInfo.sampleTimeTicks = 3600 * timeConvert.TimeCoversions.tickSecond;

                data.InitialiseDaylightSaving();

                NorveTorData.graphDataValue[] shown = data.graphData.dataBlocks[0].data;
                Assert.Equal(0f, shown[0].yValue);
                Assert.Equal(0, shown[0].dataFlag);
                // The 01:00 slot is the skipped hour; the 01:00 UTC sample is labelled 02:00.
                Assert.Equal(1, shown[1].dataFlag);
                // From 01:00 UTC, local time is one hour ahead, so samples 1 to 4 move one slot
                // later, and sample 5 falls past the six slots.
                Assert.Equal(new float[] { 1f, 2f, 3f, 4f }, new[] { shown[2].yValue, shown[3].yValue, shown[4].yValue, shown[5].yValue });
            }
            finally
            {
                // The previous TZ is restored, and the cache cleared again, even when an assert
                // fails, so later tests see the original zone.
                Environment.SetEnvironmentVariable("TZ", savedZone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
