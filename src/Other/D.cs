/*
 * Logging helpers. Log writes straight to the Unity log. Plain wraps text in a Message, whose Red
 * returns a new Message inside rich-text color tags, so calls chain as D.Plain(text).Red.Log().
 */
using UnityEngine;

/// <summary>
/// Короткий вывод в лог.
/// </summary>
public static class D
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static Message Plain(string text)
    {
        return new Message(text);
    }

    public class Message
    {
        private readonly string _text;

        public Message(string text)
        {
            _text = text;
        }

        public Message Red => new Message("<color=red>" + _text + "</color>");

        public void Log()
        {
            Debug.Log(_text);
        }
    }
}
