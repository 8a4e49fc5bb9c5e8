// Stands in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications):
// SendCustom records the notification (id, due time, title, message) as one tab-separated line in
// notifications.txt in the data folder and returns its id; CancelAll clears the file.
using System;
using System.IO;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "notifications.txt");
        static string Clean(string s) => (s ?? string.Empty).Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ');

        public static int SendCustom(NotificationParams p)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            DateTime due = DateTime.Now + p.Delay;
            File.AppendAllText(FilePath, p.Id + "\t" + due.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + Clean(p.Title) + "\t" + Clean(p.Message) + Environment.NewLine);
            return p.Id;
        }

        public static void CancelAll()
        {
            if (File.Exists(FilePath)) File.WriteAllText(FilePath, string.Empty);
        }
    }
}
