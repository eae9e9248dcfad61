// Stand-in for the host SDK's RobotStudio.UI.Controller, written from this library's calls.
using RobotStudio.Services.RobApi;

namespace RobotStudio.UI.Controller
{
    public static class ControllerCommandHelper
    {
        /// <summary>
        /// True when the connection holds the grant, else false with a message naming the missing
        /// grant. The host's other options are taken but not checked here.
        /// </summary>
        public static bool CheckCtrlAvailability(RobControllerConnection connection, string grant, bool option1, bool option2, bool option3, out string message, bool option4, bool option5)
        {
            if (connection.Grants.Contains(grant))
            {
                message = null;
                return true;
            }
            message = $"The user has not been granted {grant}";
            return false;
        }
    }
}
