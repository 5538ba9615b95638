// Stand-in for the Android host bridge gmTerminator: records the messages it is sent; no rendering, physics or sound.
using System.Collections.Generic;

public class gmTerminator
{
    public static gmTerminator gm = new gmTerminator();

    internal static readonly List<(string Method, string Message)> s_Sent = new List<(string, string)>();

    internal gmTerminator() { }

    public void gmst_sendMsgToAndroid(string method, string message) => s_Sent.Add((method, message));
}
