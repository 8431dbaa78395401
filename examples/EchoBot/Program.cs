// EchoBot: the host's part in one short program. Run as: EchoBot <token> <api url> <download folder>
// A text is echoed into the sender's dialog with a callback button, attachments are saved into the
// folder, and a button press is answered with a notification.
using MaxBotApi.Clients;
using MaxBotApi.Models;
using static MaxBotApi.Clients.MaxBotMessenger;

if (args.Length < 3)
{
    Console.WriteLine("Usage: EchoBot <token> <api url> <download folder>");
    return;
}
var bot = new MaxBotMessenger(args[0], 30) { BaseUrl = args[1] };
Directory.CreateDirectory(args[2]);

void Print(InvokeResult result, Func<object, string> describe) =>
    Console.WriteLine(result.IsError ? $"Error: {result.Value}" : describe(result.Value));

Print(bot.MaxGetBotInfo(), value => $"Bot {((BotInfo)value).FirstName} (@{((BotInfo)value).Username}, id {((BotInfo)value).Id}) is waiting for messages");
string? marker = null;
while (true)
{
    var result = bot.MaxWaitForMessage(30, marker);
    if (result.IsError)
    {
        Print(result, _ => "");
        Thread.Sleep(1000);
        continue;
    }
    var updates = (UpdatesResponse)result.Value;
    marker = updates.Marker?.ToString() ?? marker;
    if (updates.Updates.Count == 0)
        continue;

    var callback = updates.Updates[0].Callback;
    if (callback != null)
    {
        Print(bot.MaxSendInlineButtonsAnswer(callback.CallbackId, null, $"You pressed \"{callback.Payload}\""),
            _ => $"Answered the button \"{callback.Payload}\" pressed by {callback.User.FirstName}");
        continue;
    }
    if (updates.IsFile)
        Print(bot.DownloadAttachments(args[2], updates, 30), value => "Saved: " + string.Join(", ", (List<string>)value));
    if (!string.IsNullOrEmpty(updates.Text))
    {
        var reply = MaxMessage.Create(updates.Text).AddButton(bot.CreateCallbackButton("Got it", "got it")).Build();
        Print(bot.MaxSendMessageToChat(updates.ChatId, reply), _ => $"Echoed \"{updates.Text}\" to {updates.From}");
    }
}
