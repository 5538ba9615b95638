// Stand-in for the Android host bridge gmTerminator: writes each message it is sent to the log; no rendering, physics or sound.
public class gmTerminator
{
    public static gmTerminator gm = new gmTerminator();

    internal gmTerminator() { }

    public void gmst_sendMsgToAndroid(string method, string message) => UnityEngine.Debug.Log("To the Android host: " + method + " " + message);
}
