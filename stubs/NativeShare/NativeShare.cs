// Stand-in for the NativeShare plug-in, the device's share sheet: it prints what it is asked to share.
public class NativeShare
{
    string title, text;

    public void SetTitle(string title) => this.title = title;
    public void SetText(string text) => this.text = text;
    public void Share() => System.Console.WriteLine($"NativeShare: share sheet with title \"{title}\" and text \"{text}\"");
}
