/*
 * LINQ extension methods giving the mean, median and modes of a float sequence; each enumerates
 * its input afresh, and all three throw on an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Statistics
{
    public static class Extensions
    {

        public static float Mean(this IEnumerable<float> list)
        {
            return list.Average(c => c);
        }

        public static float Median(this IEnumerable<float> list)
        {
            // Sorts a copy of the input, leaving the source untouched.
            var listOfnumbers = list.OrderBy(numbers => numbers).ToList();
            var numberOfCount = listOfnumbers.Count;
            float mean;

            if (numberOfCount % 2 == 0)
            {
                var midPoint = numberOfCount / 2;

                // An even count averages the two middle values; for 4 values these are indices 1
                // and 2.
                mean = (listOfnumbers.ElementAt(midPoint - 1) + listOfnumbers.ElementAt(midPoint)) / 2;
            }
            else
            {

                float midpoint = numberOfCount / 2f;
               
                // An odd count such as 5 gives 2.5, which rounds away from zero to 3, so index 2,
                // the middle element, is returned.
                midpoint = (float)Math.Round(midpoint, MidpointRounding.AwayFromZero);
                mean = listOfnumbers.ElementAt((int)midpoint - 1);
            }

            return mean;
        }

        public static IEnumerable<float> Modes(this IEnumerable<float> list)
        {
            var valueClusters = list.GroupBy(values => values);

            var valueGroups = (from valueCluster in valueClusters
                              select new
                              {
                                  Value = valueCluster.Key,
                                  Occurrence = valueCluster.Count()
                              }).ToList();

            var maxOccurrence = valueGroups.Max(g => g.Occurrence);

            // Returns every value tied for the highest count, or nothing when no value repeats:
            // {1,2,2,3,3} gives 2 and 3, while {1,2,3} gives none.
            return from x in valueGroups
                   where x.Occurrence == maxOccurrence && maxOccurrence > 1
                   select (float)x.Value;
        }
    }
}
