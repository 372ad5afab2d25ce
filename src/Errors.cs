/*
 * Maps a numeric error code to a fixed message and stores it in Vr.ErrorMsg, so callers pass a
 * code and then read that field instead of a return value.
 */
namespace CvrtJalmelio {
    class Errors {
        public static void GetErrorMessage(int ErrorNo) {
            // Codes 1 to 7 each have their own text; zero, a negative number or any code above 7
            // falls through to the default message.
            switch (ErrorNo) {
                case 1:
                    Vr.ErrorMsg = "Error - Image/Photo Folder Doesn't Exist";
                    break;
                case 2:
                    Vr.ErrorMsg = "Error - Error Updating the Log";
                    break;
                case 3:
                    Vr.ErrorMsg = "Error - Base Folder May NOT Exist";
                    break;
                case 4:
                    Vr.ErrorMsg = "Error - Loading Machine Parameters";
                    break;
                case 5:
                    Vr.ErrorMsg = "Error - Error with Zip Name Entry - Try Again!!";
                    break;
                case 6:
                    Vr.ErrorMsg = "Error - No Files To Be Zipped Zip Filename List is Empty";
                    break;
                case 7:
                    Vr.ErrorMsg = "Error - Expanding Zip File - Zip File Maybe Empty";
                    break;
                default:
                    Vr.ErrorMsg = "Error - Is Unknown System Error";
                    break;
            }
        }
    }
}
