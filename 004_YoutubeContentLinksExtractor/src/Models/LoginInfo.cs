/*
 * Immutable pair of login name and password, fixed at construction.
 */
namespace YoutubeContentLinksExtractor.Models
{
    public class LoginInfo
    {
        public string Login { get; }
        public string Password { get; }

        public LoginInfo(string login, string password)
        {
            Login = login;
            Password = password;
        }
    }
}
