/*
 * Counts game outcomes: each Log call adds one to the total and one to either the success or the
 * fail count.
 */
namespace System.Game.Account
{
    public class GameHistoryLog
    {
        public int TotalCount;
        public int SuccessCount;
        public int FailCount;

        public void Log(bool isSuccess)
        {
            TotalCount++;
            if (isSuccess)
            {
                SuccessCount++;
            }
            else
            {
                FailCount++;
            }
        }
    }
}
