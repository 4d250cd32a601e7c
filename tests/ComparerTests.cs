using System;
using System.Collections;
using DeviceDataLibrary;
using Xunit;

// Forms and the static Cancel flags and progress events of 003 are shared: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ComparerTests
    {
        [Fact]
        public void NaturalOrderPutsSmallerNumbersFirst()
        {
            string[] names = { "a10", "a2", "b1", "a1" };
            Array.Sort(names, new NumericComparer());
            Assert.Equal(new[] { "a1", "a2", "a10", "b1" }, names);
            Assert.True(StringLogicalComparer.Compare("a2", "a10") < 0);
            Assert.Equal(-1, new NumericComparer().Compare(5, "a"));
        }
    }
}
