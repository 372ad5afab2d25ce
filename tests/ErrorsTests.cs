/*
 * Checks that Errors.GetErrorMessage puts the text for each code from 1 to 7 into Vr.ErrorMsg.
 * Codes 0, -1 and 8 must all give the unknown-error text.
 */
using Xunit;

namespace CvrtJalmelio.Tests
{
    public class ErrorsTests
    {
        [Theory]
        [InlineData(1, "Error - Image/Photo Folder Doesn't Exist")]
        [InlineData(2, "Error - Error Updating the Log")]
        [InlineData(3, "Error - Base Folder May NOT Exist")]
        [InlineData(4, "Error - Loading Machine Parameters")]
        [InlineData(5, "Error - Error with Zip Name Entry - Try Again!!")]
        [InlineData(6, "Error - No Files To Be Zipped Zip Filename List is Empty")]
        [InlineData(7, "Error - Expanding Zip File - Zip File Maybe Empty")]
        [InlineData(0, "Error - Is Unknown System Error")]
        [InlineData(-1, "Error - Is Unknown System Error")]
        [InlineData(8, "Error - Is Unknown System Error")]
        public void GivesEachCodeItsMessage(int Code, string Message)
        {
            // The call returns nothing, so the message is read back from the shared Vr.ErrorMsg.
            Errors.GetErrorMessage(Code);

            Assert.Equal(Message, Vr.ErrorMsg);
        }
    }
}
