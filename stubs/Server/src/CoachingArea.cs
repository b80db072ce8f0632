// Stand-in for the coaching host's client interface (coaching.example/Client): the coach's PIN reset flag per user and
// the auth tokens.
//   GET /Client/CanResetPin/ID                      "true" when a coach has forced a PIN reset for the user
//   GET /Client/SetPinForceReset/?id=ID&force=B     sets (a coach) or clears (the app) the flag
//   GET /Client/HasAuthToken/ID                     "true" when the platform has issued a token for the user
//   GET /Client/CreateAuthToken/ID                  issues a new token and returns it
using System;
using System.Net;

namespace Server
{
    public class CoachingArea
    {
        readonly Platform platform;

        public CoachingArea(Platform platform)
        {
            this.platform = platform;
        }

        public void Answer(HttpListenerContext context)
        {
            string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            string action = parts.Length > 1 ? parts[1] : "";
            string idText = parts.Length > 2 && parts[2] != "" ? parts[2] : context.Request.QueryString["id"];
            int id;
            if (!int.TryParse(idText, out id))
            {
                Platform.Text(context, 400, "no user id");
                return;
            }

            var user = platform.User(id);
            switch (action)
            {
                case "CanResetPin":
                    Platform.Text(context, 200, user.PinForceReset ? "true" : "false");
                    break;
                case "SetPinForceReset":
                    bool force;
                    if (!bool.TryParse(context.Request.QueryString["force"], out force))
                    {
                        Platform.Text(context, 400, "force must be true or false");
                        return;
                    }
                    user.PinForceReset = force;
                    Platform.Text(context, 200, "true");
                    break;
                case "HasAuthToken":
                    Platform.Text(context, 200, user.AuthToken != null ? "true" : "false");
                    break;
                case "CreateAuthToken":
                    user.AuthToken = Guid.NewGuid().ToString("N");
                    Platform.Text(context, 200, user.AuthToken);
                    break;
                default:
                    Platform.Text(context, 404, "not found");
                    break;
            }
        }
    }
}
