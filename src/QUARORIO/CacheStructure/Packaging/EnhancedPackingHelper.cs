/*
 * Computes frame layout sizes, with extended paper tint margins added, and recommends a rotation
 * for each image frame so that rows of equal-sized frames fill the print width well.
 * GetRecommendedOrientation drives the work in three steps. First it builds a padded pair of
 * unrotated and rotated sizes for each image frame. Next it groups frames whose pairs are equal or
 * swapped, noting for each frame whether its pair is swapped against the group key. Finally it
 * evaluates each group on its own and appends (frame ID, rotation) pairs to one shared result
 * list. Evaluating a group removes entries from that group's list as recommendations are added.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CacheStructure.Packaging
{
    /// <summary>
    /// Helper methods for the enhanced packing, e.g. reading frame sizes and recommending frame orientations.
    /// </summary>
    internal class EnhancedPackingHelper
    {
        /// <summary>
        /// Reads the rotated size of the given frame, including an extended paper tint area.
        /// </summary>
        public static IQuarorioResult GetRotatedLayoutSize(IFrame frame, ref Rectangle frameRect, LengthUnit unit)
        {
            double width = 0;
            double height = 0;
            IQuarorioResult result = FrameUtil.ReadRotatedFrameSize(frame.SizeXml, unit, out width, out height);
            // On error the incoming frameRect is left unchanged and the failing result is passed
            // back to the caller.
            if (result.IsError)
            {
                return result;
            }
            if (frame.PaperTintAreaType == PaperTintAreaType.Extended)
            {
                // The tint margins of both sides are added, so X0 = 2 and X1 = 3 widen the frame
                // by 5.
                width += frame.PaperTintArea.X0 + frame.PaperTintArea.X1;
                height += frame.PaperTintArea.Y0 + frame.PaperTintArea.Y1;
            }
            // Only the size is meaningful; the rectangle is placed at the origin and each double
            // is converted with RectUtil.GetRectInt.
            frameRect = new Rectangle(0, 0, RectUtil.GetRectInt(width), RectUtil.GetRectInt(height));
            return result;
        }

        /// <summary>
        /// Reads the size and the rotated size of the given frame, including an extended paper tint area.
        /// </summary>
        public static IQuarorioResult GetLayoutSizeRectangles(IFrame frame, ref Rectangle frameRect, ref Rectangle rotFrameRect, LengthUnit unit)
        {
            double width = 0;
            double height = 0;
            double rotatedWidth = 0;
            double rotatedHeight = 0;
            // One read yields both orientations, so both rectangles come from the same size data.
            IQuarorioResult result = FrameUtil.GetSizeFromSizeXML(frame.SizeXml, unit, ref width, ref height, ref rotatedWidth, ref rotatedHeight);
            if (result.IsError)
            {
                return result;
            }
            if (frame.PaperTintAreaType == PaperTintAreaType.Extended)
            {
                width += frame.PaperTintArea.X0 + frame.PaperTintArea.X1;
                height += frame.PaperTintArea.Y0 + frame.PaperTintArea.Y1;
                // Margins are added per axis, so the rotated width also receives X0 + X1 rather
                // than the vertical margins.
                rotatedWidth += frame.PaperTintArea.X0 + frame.PaperTintArea.X1;
                rotatedHeight += frame.PaperTintArea.Y0 + frame.PaperTintArea.Y1;
            }
            frameRect = new Rectangle(0, 0, RectUtil.GetRectInt(width), RectUtil.GetRectInt(height));
            rotFrameRect = new Rectangle(0, 0, RectUtil.GetRectInt(rotatedWidth), RectUtil.GetRectInt(rotatedHeight));
            return result;
        }

        /// <summary>
        /// Calculates a recommended orientation for the image frames in the given list.
        /// </summary>
        public static List<KeyValuePair<Guid, RecRotation>> GetRecommendedOrientation(List<IJobElement> elementList, Rectangle printArea, LengthUnit unit, int distanceX, int distanceY)
        {
            // Grouping happens before evaluation so that frames of the same size, in either
            // orientation, are judged together as one row-filling problem.
            Dictionary<TestRectBase, List<IdRecRotationContainer>> groupedTestRects = GroupTestRects(GetTestRects(elementList, unit, distanceX, distanceY));
            return CalculateRecommendations(printArea, groupedTestRects, distanceX, distanceY);
        }

        private static List<TestRect> GetTestRects(List<IJobElement> elementList, LengthUnit unit, int distanceX, int distanceY)
        {
            List<TestRect> testRects = new List<TestRect>();
            for (int i = 0; i < elementList.Count; i++)
            {
                // Non-image frames are skipped, so they never appear in the recommendations.
                if (!FrameUtil.IsImageFrame(elementList[i]))
                {
                    continue;
                }
                Rectangle rect = Rectangle.Empty;
                Rectangle rotatedRect = Rectangle.Empty;
                if (!GetLayoutSizeRectangles(elementList[i] as IFrame, ref rect, ref rotatedRect, unit).Succeeded)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", "EnhancedPackingHelper", "GetTestRects", "Unable to read rotated layout size"));
                    // One unreadable frame discards every test rectangle, so no frame in the list
                    // gets a recommendation.
                    return new List<TestRect>();
                }
                rect.Location = new Point();
                // Each rectangle carries one gap, so n frames in a row span n * width, and the
                // row-width formulas subtract a single distanceX to drop the trailing gap. For
                // example, a width of 290 with distanceX 10 becomes 300.
                rect.Width += distanceX;
                rect.Height += distanceY;
                rotatedRect.Location = new Point();
                rotatedRect.Width += distanceX;
                rotatedRect.Height += distanceY;
                RotationOption rotation = FrameUtil.GetImageFromFrame(elementList[i] as IFrame).Layout.Rotate;
                testRects.Add(new TestRect(elementList[i].ID, new TestRectBase(rect, rotatedRect), rotation));
            }
            return testRects;
        }

        private static Dictionary<TestRectBase, List<IdRecRotationContainer>> GroupTestRects(List<TestRect> testRects)
        {
            // TestRectBase overrides neither Equals(object) nor GetHashCode, so dictionary keys
            // compare by reference, and matching is done by the linear scan below.
            Dictionary<TestRectBase, List<IdRecRotationContainer>> groups = new Dictionary<TestRectBase, List<IdRecRotationContainer>>();
            foreach (TestRect testRect in testRects)
            {
                // Swapped pair used to spot frames that match an existing key once turned. For
                // example, key (300x200, 200x300) and frame (200x300, 300x200) put the frame in
                // that group marked rot90.
                TestRectBase swappedBase = new TestRectBase(testRect.TestRectBase.RotatedRectangle, testRect.TestRectBase.Rectangle);
                bool found = false;
                foreach (KeyValuePair<TestRectBase, List<IdRecRotationContainer>> group in groups)
                {
                    // An exact match is tested before a swapped one, so a square frame, whose pair
                    // equals its own swap, is always marked rot0.
                    if (group.Key.Equals(testRect.TestRectBase))
                    {
                        found = true;
                        group.Value.Add(new IdRecRotationContainer(testRect.ID, RecRotation.rot0));
                        break;
                    }
                    if (group.Key.Equals(swappedBase))
                    {
                        found = true;
                        group.Value.Add(new IdRecRotationContainer(testRect.ID, RecRotation.rot90));
                        break;
                    }
                }
                if (!found)
                {
                    // The first frame of a new size starts a group keyed by its own size pair, in
                    // its own orientation.
                    List<IdRecRotationContainer> newGroup = new List<IdRecRotationContainer>();
                    newGroup.Add(new IdRecRotationContainer(testRect.ID, RecRotation.rot0));
                    groups.Add(testRect.TestRectBase, newGroup);
                }
            }
            return groups;
        }

        private static List<KeyValuePair<Guid, RecRotation>> CalculateRecommendations(Rectangle printArea, Dictionary<TestRectBase, List<IdRecRotationContainer>> groupedTestRectList, int distanceX, int distanceY)
        {
            List<KeyValuePair<Guid, RecRotation>> recommendations = new List<KeyValuePair<Guid, RecRotation>>();
            foreach (KeyValuePair<TestRectBase, List<IdRecRotationContainer>> group in groupedTestRectList)
            {
                TryToCreateRecommendation(printArea, group.Key, group.Value, ref recommendations, distanceX, distanceY);
            }
            return recommendations;
        }

        private static void TryToCreateRecommendation(Rectangle printArea, TestRectBase key, List<IdRecRotationContainer> list, ref List<KeyValuePair<Guid, RecRotation>> retList, int distanceX, int distanceY)
        {
            if (list.Count <= 0)
            {
                return;
            }
            // Number of padded frames that fit across the print width in each orientation. For
            // example, a print width of 1000 with widths 300 and 200 gives 3.333 and 5.0.
            double fitCount = (double)printArea.Width / key.Rectangle.Width;
            double rotatedFitCount = (double)printArea.Width / key.RotatedRectangle.Width;
            if (fitCount < 0 || rotatedFitCount < 0)
            {
                return;
            }
            int perRow = (int)fitCount;
            int rotatedPerRow = (int)rotatedFitCount;
            double remainder = fitCount - perRow;
            double rotatedRemainder = rotatedFitCount - rotatedPerRow;
            // A lone frame gets no recommendation when neither orientation comes within 0.1 of a
            // whole fit. With 3.333 and 5.0 it still proceeds, because the rotated remainder is 0.
            if (list.Count == 1 && remainder > 0.1 && rotatedRemainder > 0.1)
            {
                return;
            }

            // Capped by the group size. With 4 frames: usedPerRow = 3 and usedRotatedPerRow = 4.
            int usedPerRow = Math.Min(list.Count, perRow);
            int usedRotatedPerRow = Math.Min(list.Count, rotatedPerRow);

            // row widths for all frames unrotated, all rotated and a row completed by one frame of the other orientation
            double rowWidth = usedPerRow * key.Rectangle.Width - distanceX;
            // Continuing the example with distanceX 10: rowWidth = 890, rotatedRowWidth = 790,
            // mixedRowWidth = 900 + 200 - 10 = 1090, rotatedMixedRowWidth = 800 + 300 - 10 = 1090.
            double rotatedRowWidth = usedRotatedPerRow * key.RotatedRectangle.Width - distanceX;
            double mixedRowWidth = usedPerRow * key.Rectangle.Width + key.RotatedRectangle.Width - distanceX;
            double rotatedMixedRowWidth = usedRotatedPerRow * key.RotatedRectangle.Width + key.Rectangle.Width - distanceX;

            List<double> candidates = new List<double>();
            candidates.Add(rowWidth);
            candidates.Add(rotatedRowWidth);
            // A mixed row is a candidate only if at least one frame is left over to complete it.
            // Here 4 >= 4 admits the first mixed row, while 4 >= 5 rejects the second.
            if (list.Count >= usedPerRow + 1)
            {
                candidates.Add(mixedRowWidth);
            }
            if (list.Count >= usedRotatedPerRow + 1)
            {
                candidates.Add(rotatedMixedRowWidth);
            }

            // Rows are rounded up: 4 frames at 3 per row need 2 rows, and at 4 per row need 1.
            // With heights 200 and 300 and distanceY 10, this gives totalHeight 390 and
            // rotatedTotalHeight 290.
            int rowCount = GetRowCount(list.Count, usedPerRow);
            int rotatedRowCount = GetRowCount(list.Count, usedRotatedPerRow);
            double totalHeight = rowCount * key.Rectangle.Height - distanceY;
            double rotatedTotalHeight = rotatedRowCount * key.RotatedRectangle.Height - distanceY;

            // When the group exactly fills one unrotated row and the rotated orientation fits at
            // least two frames fewer than the group holds, the rotated mixed row is not
            // considered.
            if (list.Count == perRow && list.Count > rotatedPerRow + 1)
            {
                candidates.Remove(rotatedMixedRowWidth);
            }

            // Picks the widest candidate that still fits, which is 890 in the example. A result of
            // -1 means no arrangement fits at all.
            double bestWidth = GetBiggestValueSmallerThanMaximum(candidates, printArea.Width);
            if (bestWidth < 0)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", "EnhancedPackingHelper", "TryToCreateRecommendation", "EnhancedPackingHelper: Unable to get best fitting case!"));
                return;
            }

            // When both orientations fit almost the same number per row, the smaller padded area
            // decides instead of the row widths.
            if (IsEqualOrSimilar(fitCount, rotatedFitCount))
            {
                double area = key.Rectangle.Width * key.Rectangle.Height;
                double rotatedArea = key.RotatedRectangle.Width * key.RotatedRectangle.Height;
                RecRotation rotation = RecRotation.rot0;
                if (rotatedArea < area)
                {
                    rotation = RecRotation.rot90;
                }
                AddRecommendedOrientation(ref retList, list, GetCount(list.Count, perRow), rotation);
                return;
            }

            // The branches test in order, so if two candidates have equal widths the earlier
            // branch wins. In the example, 290 < 390 switches to rot90 with 4 per row, so all four
            // frames get rot90.
            if (bestWidth == rowWidth)
            {
                RecRotation rotation = RecRotation.rot0;
                if (rotatedTotalHeight < totalHeight)
                {
                    rotation = RecRotation.rot90;
                    perRow = rotatedPerRow;
                }
                AddRecommendedOrientation(ref retList, list, GetCount(list.Count, perRow), rotation);
                return;
            }

            if (bestWidth == rotatedRowWidth)
            {
                RecRotation rotation = RecRotation.rot90;
                if (totalHeight < rotatedTotalHeight)
                {
                    rotation = RecRotation.rot0;
                    rotatedPerRow = perRow;
                }
                AddRecommendedOrientation(ref retList, list, GetCount(list.Count, rotatedPerRow), rotation);
                return;
            }

            // Only one row's worth of frames receives a recommendation here; the remaining frames
            // stay in the list and get none from this call.
            if (bestWidth == mixedRowWidth)
            {
                AddRecommendedOrientation(ref retList, list, perRow, RecRotation.rot0);
                return;
            }

            if (bestWidth == rotatedMixedRowWidth)
            {
                AddRecommendedOrientation(ref retList, list, rotatedPerRow, RecRotation.rot90);
            }
        }

        /// <summary>
        /// Returns the biggest value of the list which is not bigger than max, or -1 if there is none. The list gets sorted.
        /// </summary>
        private static double GetBiggestValueSmallerThanMaximum(List<double> valueList, double max)
        {
            // Sorts the caller's list in place and scans from the largest value; a value equal to
            // max is accepted.
            valueList.Sort((d1, d2) => d1.CompareTo(d2));
            for (int i = valueList.Count - 1; i >= 0; i--)
            {
                if (!(valueList[i] > max))
                {
                    return valueList[i];
                }
            }
            return -1;
        }

        private static bool IsEqualOrSimilar(double val1, double val2)
        {
            if (val1 == val2)
            {
                return true;
            }
            // Absolute tolerance, so fit counts 3.995 and 4.0 count as similar.
            return Math.Max(val1, val2) - Math.Min(val1, val2) < 0.01;
        }

        private static int GetCount(int available, int countPerRow)
        {
            // Whole rows times row size. For example, 7 frames at 3 per row give 6, 2 frames at 3
            // per row give 3 because zero rows become one, and 0 per row gives 0.
            return GetFullRowCount(available, countPerRow) * countPerRow;
        }

        private static int GetFullRowCount(int available, int countPerRow)
        {
            int rows = 0;
            if (countPerRow > 0)
            {
                rows = available / countPerRow;
            }
            // A zero row count is raised to one, so a group smaller than a row is still treated as
            // a full row.
            return rows == 0 ? 1 : rows;
        }

        private static int GetRowCount(int available, int countPerRow)
        {
            if (available < countPerRow)
            {
                // Fewer frames than a row still occupy one row. A row size of 0 leaves the ratio
                // at 0 and returns 0 rows.
                available = countPerRow;
            }
            double ratio = 0;
            if (countPerRow > 0)
            {
                ratio = (double)available / countPerRow;
            }
            int rows = (int)ratio;
            if (ratio - rows > 0)
            {
                rows++;
            }
            return rows;
        }

        /// <summary>
        /// Moves count entries from source to destination with the recommended rotation relative to the rotation of each entry.
        /// </summary>
        private static void AddRecommendedOrientation(ref List<KeyValuePair<Guid, RecRotation>> destination, List<IdRecRotationContainer> source, int count, RecRotation rotationOption)
        {
            // The recommendation is relative to each entry's orientation in its group. An entry
            // marked rot90 is already swapped against the key, so it receives the opposite
            // rotation. With RecRotation.none, rotation stays rot0.
            RecRotation rotation = RecRotation.rot0;
            for (int i = 0; i < count; i++)
            {
                if (source.Count <= 0)
                {
                    // Counts larger than the list, as from GetCount rounding up, just run out
                    // without adding entries.
                    continue;
                }
                switch (rotationOption)
                {
                    case RecRotation.rot0:
                        rotation = source[0].RecRotation == RecRotation.rot0 ? RecRotation.rot0 : RecRotation.rot90;
                        break;
                    case RecRotation.rot90:
                        rotation = source[0].RecRotation == RecRotation.rot0 ? RecRotation.rot90 : RecRotation.rot0;
                        break;
                    case RecRotation.none:
                        break;
                }
                destination.Add(new KeyValuePair<Guid, RecRotation>(source[0].Id, rotation));
                // Removing the head consumes the group list, so each frame is recommended at most
                // once.
                source.RemoveAt(0);
            }
        }

        /// <summary>
        /// A group entry holding a frame ID and whether the frame's size pair is stored swapped
        /// (rot90) against the group key.
        /// </summary>
        private class IdRecRotationContainer
        {
            private RecRotation _recRotation;
            private Guid _id = Guid.Empty;

            public IdRecRotationContainer(Guid id, RecRotation recRotation)
            {
                _id = id;
                _recRotation = recRotation;
            }

            public Guid Id
            {
                get { return _id; }
                set { _id = value; }
            }

            public RecRotation RecRotation
            {
                get { return _recRotation; }
                set { _recRotation = value; }
            }
        }

        /// <summary>
        /// A pair of padded sizes, unrotated and rotated, used as a group key.
        /// </summary>
        private class TestRectBase
        {
            private Rectangle _rectangle = Rectangle.Empty;
            private Rectangle _rotatedRectangle = Rectangle.Empty;

            public TestRectBase(Rectangle rectangle, Rectangle rotatedRectangle)
            {
                _rectangle = rectangle;
                _rotatedRectangle = rotatedRectangle;
            }

            public Rectangle Rectangle
            {
                get { return _rectangle; }
                set { _rectangle = value; }
            }

            public Rectangle RotatedRectangle
            {
                get { return _rotatedRectangle; }
                set { _rotatedRectangle = value; }
            }

            /// <summary>
            /// An overload, not an override: it throws on null and compares both rectangles by
            /// value.
            /// </summary>
            public bool Equals(TestRectBase testRectBase)
            {
                if (testRectBase == null)
                {
                    throw new ArgumentNullException();
                }
                return _rectangle.Equals(testRectBase.Rectangle) && _rotatedRectangle.Equals(testRectBase.RotatedRectangle);
            }
        }

        /// <summary>
        /// A per-frame record of ID, padded size pair and the rotation option read from the frame's
        /// image layout.
        /// </summary>
        private class TestRect
        {
            private TestRectBase _testRectBase;
            private RotationOption _rotation;
            private Guid _id = Guid.Empty;

            public TestRect(Guid id, TestRectBase testRectBase, RotationOption rotation)
            {
                _id = id;
                _testRectBase = testRectBase;
                _rotation = rotation;
            }

            public Guid ID
            {
                get { return _id; }
                set { _id = value; }
            }

            public TestRectBase TestRectBase
            {
                get { return _testRectBase; }
                set { _testRectBase = value; }
            }

            public RotationOption Rotation
            {
                get { return _rotation; }
                set { _rotation = value; }
            }
        }
    }
}
