/*
 * Pins down two helpers with xUnit facts: how BaseOperationResult builds ErrorMessage from an
 * exception chain, and how DateHelper.CutDate reformats a timestamp string.
 */
using System;
using Models.Helpers;
using Models.Models;
using Xunit;

namespace ZalvaVio.Tests
{
    public class ModelsTests
    {
        [Fact]
        public void ErrorMessagePrefersTheInnerExceptionAndOneLevelBelowIt()
        {
            var deeper = new Exception("A", new Exception("B", new Exception("C", new Exception("D"))));

            // With four levels, only B and C appear, joined by a colon and CRLF, while D is
            // dropped.
            Assert.Equal("B:\r\nC", new BaseOperationResult(deeper).ErrorMessage);
            Assert.Equal("B", new BaseOperationResult(new Exception("A", new Exception("B"))).ErrorMessage);
            Assert.Equal("A", new BaseOperationResult(new Exception("A")).ErrorMessage);
        }

        [Fact]
        public void CutDateDropsTheMicrosecondsAndUsesSlashes()
        {
            Assert.Equal("2020/01/02 10:00:00", DateHelper.CutDate("2020-01-02 10:00:00.000000"));
            // Input shorter than a full timestamp throws rather than returning a partial string.
            Assert.Throws<ArgumentOutOfRangeException>(() => DateHelper.CutDate("2020"));
        }
    }
}
