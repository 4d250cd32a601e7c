using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace Tests
{
    public class ChartingTests
    {
        // A chart set up as MainForm's Setup*Graph methods do it: one area, one legend, series added by name.
        static Chart MakeChart(params Series[] series)
        {
            var chart = new Chart { Size = new Size(400, 300) };
            chart.ChartAreas.Add(new ChartArea { Name = "ChartArea1" });
            chart.Legends.Add(new Legend { Name = "Legend1" });
            foreach (var s in series) chart.Series.Add(s);
            return chart;
        }

        static Series Line(string name, Color color, params double[] xy)
        {
            var s = new Series(name) { ChartType = SeriesChartType.Line, Color = color, BorderWidth = 3 };
            for (int i = 0; i < xy.Length; i += 2) s.Points.AddXY(xy[i], xy[i + 1]);
            return s;
        }

        static Point PixelOf(Chart chart, Axis y, double xValue, double yValue)
        {
            return new Point((int)chart.ChartAreas[0].AxisX.ValueToPixelPosition(xValue), (int)y.ValueToPixelPosition(yValue));
        }

        [Fact]
        public void HitTestFindsThePointUnderTheMouseAndNothingElsewhere()
        {
            var line = Line("RMSEC", Color.Blue, 1, 2, 2, 8, 3, 5);
            var chart = MakeChart(line);
            var at = PixelOf(chart, chart.ChartAreas[0].AxisY, 2, 8);

            var hit = chart.HitTest(at.X, at.Y);
            Assert.Equal(ChartElementType.DataPoint, hit.ChartElementType);
            Assert.Equal(1, hit.PointIndex);
            Assert.Same(line, hit.Series);
            Assert.Same(line.Points[1], chart.HitTest(at.X + 2, at.Y - 2, false, ChartElementType.DataPoint)[0].Object);

            var below = PixelOf(chart, chart.ChartAreas[0].AxisY, 2, 3);
            var miss = chart.HitTest(below.X, below.Y, ChartElementType.DataPoint);
            Assert.Equal(ChartElementType.Nothing, miss.ChartElementType);
            Assert.Equal(-1, miss.PointIndex);
            Assert.Null(miss.Series);
        }

        [Fact]
        public void DrawToBitmapPutsTheSeriesColourOnItsPoints()
        {
            var chart = MakeChart(Line("RMSEC", Color.Red, 1, 2, 2, 8, 3, 5));
            chart.ChartAreas[0].AxisX.Minimum = 0;
            chart.ChartAreas[0].AxisX.Maximum = 4;
            chart.ChartAreas[0].AxisY.Minimum = 0;
            chart.ChartAreas[0].AxisY.Maximum = 10;
            using (var bitmap = new Bitmap(400, 300))
            {
                chart.DrawToBitmap(bitmap, new Rectangle(0, 0, 400, 300));
                foreach (var (x, y) in new[] { (1.0, 2.0), (2.0, 8.0), (3.0, 5.0) })
                {
                    var at = PixelOf(chart, chart.ChartAreas[0].AxisY, x, y);
                    var c = bitmap.GetPixel(at.X, at.Y);
                    Assert.True(c.R > 200 && c.G < 80 && c.B < 80, $"pixel at {at} is {c}");
                }
                var off = PixelOf(chart, chart.ChartAreas[0].AxisY, 2, 3);
                Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(off.X, off.Y).ToArgb());
            }
        }

        [Fact]
        public void AxesUseTheLimitsSetElseTheData()
        {
            var chart = MakeChart(Line("a", Color.Blue, 1, 2, 2, 8, 3, 5));
            var axisX = chart.ChartAreas[0].AxisX;
            var axisY = chart.ChartAreas[0].AxisY;
            chart.ChartAreas[0].RecalculateAxesScale();
            Assert.True(axisY.Minimum <= 2 && axisY.Maximum >= 8);
            var plotTop = axisY.ValueToPixelPosition(axisY.Maximum);

            axisY.Minimum = 0;
            axisY.Maximum = 16;
            Assert.Equal(plotTop, axisY.ValueToPixelPosition(16), 3);
            Assert.Equal((axisY.ValueToPixelPosition(0) + plotTop) / 2, axisY.ValueToPixelPosition(8), 3);
            Assert.Equal(2.5, axisX.PixelPositionToValue(axisX.ValueToPixelPosition(2.5)), 6);
        }

        [Fact]
        public void SecondarySeriesAreScaledToAxisY2()
        {
            // As in SetupExplainedVarianceGraph: the selection series lives on Y2 (0..100), the others on Y (-100..100).
            var selection = Line("User Selection", Color.Gray, 1, 100, 2, 50);
            selection.YAxisType = AxisType.Secondary;
            var chart = MakeChart(selection, Line("Variance Explained", Color.Blue, 1, -100, 2, 100));
            var area = chart.ChartAreas[0];
            area.AxisY.Minimum = -100;
            area.AxisY.Maximum = 100;
            area.AxisY2.Minimum = 0;
            area.AxisY2.Maximum = 100;
            area.AxisY2.Enabled = AxisEnabled.False;

            var at = PixelOf(chart, area.AxisY2, 2, 50);
            var hit = chart.HitTest(at.X, at.Y);
            Assert.Same(selection, hit.Series);
            Assert.Equal(1, hit.PointIndex);
        }

        [Fact]
        public void ColumnsAreHitAlongTheirHeightAndTopmostSeriesWins()
        {
            // As in the component charts: full-height columns under two line series with shared point indexes.
            var bars = new Series("User Selection");
            for (int i = 1; i <= 3; i++) bars.Points.AddXY(i, 10);
            bars.Points[0].Color = Color.FromArgb(0, Color.Blue);
            var line = Line("RMSECV", Color.Red, 1, 4, 2, 6, 3, 5);
            var chart = MakeChart(bars, line);
            var axisY = chart.ChartAreas[0].AxisY;

            var inBar = PixelOf(chart, axisY, 2, 9);
            Assert.Same(bars, chart.HitTest(inBar.X, inBar.Y).Series);
            Assert.Equal(1, chart.HitTest(inBar.X, inBar.Y).PointIndex);

            var onLine = PixelOf(chart, axisY, 2, 6);
            Assert.Same(line, chart.HitTest(onLine.X, onLine.Y).Series);

            var transparent = PixelOf(chart, axisY, 1, 9);
            Assert.Same(bars, chart.HitTest(transparent.X, transparent.Y).Series);
            Assert.Equal(ChartElementType.Nothing, chart.HitTest(transparent.X, transparent.Y, true, ChartElementType.DataPoint)[0].ChartElementType);
        }
    }
}
