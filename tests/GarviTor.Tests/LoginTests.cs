using Xunit;

namespace GarviTor.Tests
{
    public class LoginTests
    {
        [Fact]
        public void EmptyNameOrPasswordIsTold()
        {
            using (GameRun run = new GameRun())
            {
                string output = run.Play("type UserName alice", "click Login/Panel/OK", "wait 1", "show");
                Assert.Contains("] 请输入用户名、密码！", output);
            }
        }
    }
}
