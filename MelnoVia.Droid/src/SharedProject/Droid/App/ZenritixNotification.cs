using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using MvvmCross.Platform;
using CalriRa.Droid.Views;
using SharedProject.Droid.Extensions;
using SharedProject.Droid.Services;
using Splat;
using MelnoVia.Core.Converters;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Droid.Views;
using Console = System.Console;

namespace SharedProject.Droid.App
{
    /// <summary>
    /// Utility class to programmatically construct the notification information that we need
    /// </summary>
	public class ZenritixNotification
    {
        /// <summary>
        /// Global variable to identify the Notification in the status bar
        /// </summary>
        public const int DEFAULT_NOTIFICATION_ID = 80001;
        
        /// <summary>
        /// Geo variable to identify the Notification in the status bar
        /// </summary>
        public const int GEO_NOTIFICATION_ID = 80002;

        /// <summary>
        /// Default Message title.
        /// </summary>
        public static string DefaultMessageTitle = "New Message";

        /// <summary>
        /// Private reference to the repository service from the IOC container.
        /// </summary>
        private static IZenritixRepositoryService _repoService;

        /// <summary>
        /// Private reference to the push message service from the IOC container.
        /// </summary>
        private static IPushMessageService _pushService;

        public static void CreateDefault(Context context, Bundle extras)
        {
            // Expects the push payload in the "message" and "zenritix" extras. Either may be null.
            var messageText = extras.GetString("message", null);
            var zenritixGuid = extras.GetString("zenritix", null);
            // Repository and push services are used only while the app is in the foreground.
            var applicationIsRunning = State.IsRunning();

            //pre-package the summary summary
            var pkgdInfo = GetSummary(zenritixGuid, applicationIsRunning);

            //pre-package what we would like to see 
            var pkgExtras = new Bundle();
            // The landing view reads this extra to find which entry the notification refers to.
            pkgExtras.PutString("prefsKey", zenritixGuid);
            var notificationPendingIntent = GetNotificationPendingIntent(pkgdInfo.ZenritixIntId, pkgExtras);

            //create out notification
            var builder = Create(context, messageText);
            builder.SetContentIntent(notificationPendingIntent);

            builder.SetNumber(pkgdInfo.UnreadMsgCount);

            //post the message
            LogPushMessage(pkgdInfo, messageText, applicationIsRunning);

            //associate the icon with the notification
            if (pkgdInfo.Icon != null)
            {
                builder.SetLargeIcon(pkgdInfo.Icon);
            }
            
            //notify the system
            Show(context, builder, pkgdInfo.ZenritixIntId);
        }//CreateDefault()

        public static void CreateGeo(Context context, Bundle extras)
        {
            var messageText = extras.GetString("message", null);
            // Carries no extras, so the landing view opens without a particular entry.
            var notificationPendingIntent = GetNotificationPendingIntent(GEO_NOTIFICATION_ID);

            //create notification
            var builder = Create(context, messageText);
            builder.SetContentIntent(notificationPendingIntent);

            //notify the system
            Show(context, builder, GEO_NOTIFICATION_ID);
        }//CreateGeo()

        /// <summary>
        /// Create a new ZenritixNotification in the Android.Context context
        /// </summary>
        /// <param name="context">the ActivityContext in which this notification should be created</param>
        private static Notification.Builder Create(Context context, string messageText)
        {
            Notification.Builder builder = new Notification.Builder(context);

            builder.SetContentText(messageText);

            return SetDefaults(builder);
        }//Create()


        static Notification.Builder SetDefaults(Notification.Builder builder)
        {            
            builder.SetContentTitle(DefaultMessageTitle)
                .SetSmallIcon(Resource.Drawable.zenritix_placeholder)            
                .SetDefaults(NotificationDefaults.Lights | NotificationDefaults.Sound)
                .SetAutoCancel(true);// dismiss the notification from the notification area when the user clicks on it

            return builder;
        }

        private static PendingIntent GetNotificationPendingIntent(int notificationId, Bundle extras = null)
        {
            var intent = new Intent(Application.Context, typeof(ZenritixIntentLandingView));


            if (extras != null && !extras.IsEmpty)
            {
                intent.PutExtras(extras);
            }

            // The notification id is the request code, so each notification keeps its own pending
            // intent and UpdateCurrent replaces only the extras of the notification it replaces.
            return PendingIntent.GetActivity(Application.Context, notificationId, intent, PendingIntentFlags.UpdateCurrent);
        }



        private static void Show(Context context, Notification.Builder builder, int notificationId)
        {
            var notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;

            //send notification makes alert show in StatusBar
            notificationManager?.Notify(notificationId, builder.Build());
        }//Show()

        private static CondensedZenritixSummary GetSummary(string zenritixGuid, bool isRunning)
        {
            if (string.IsNullOrEmpty(zenritixGuid))
            {
                return new CondensedZenritixSummary();
            }

            if (_repoService == null && isRunning)
            {
                _repoService = Mvx.GetSingleton(typeof(IZenritixRepositoryService)) as IZenritixRepositoryService;
            }

            CondensedZenritixSummary returnContents;

            //temporary summary
            var sums = new ZenritixSummary()
            {
                ZenritixGuid = zenritixGuid
            };

            // Only runs when the repository service was resolved while running. If the lookup
            // fails, a summary with default values is returned.
            if (isRunning && _repoService.GetZenritix(ref sums))
            {                
                returnContents = new CondensedZenritixSummary(sums);
                // Counts the message that just arrived on top of the stored unread count.
                returnContents.UnreadMsgCount++;
            }
            else
            {
                returnContents = new CondensedZenritixSummary()
                {
                    ZenritixGuid = zenritixGuid
                };
            }

            return returnContents;
        }

        private static void LogPushMessage(CondensedZenritixSummary summary, string messageText, bool isRunning)
        {
            // Messages are recorded only while the app is running, so ones received in the
            // background are not logged here.
            if(!isRunning)
            {
                return;
            }

            if (_pushService == null)
            {
                _pushService = Mvx.GetSingleton(typeof(IPushMessageService)) as IPushMessageService;
            }

            _pushService.AddMessage(summary.ZenritixGuid, new PushMessageEntry
            {
                ZenritixId = summary.ZenritixIntId,
                MessageContent = messageText,
                MessageReceived = DateTime.Now
            });
        }
    }

    /// <summary>
    /// Holder of the stats needed from an ZenritixSummary
    /// to build a notification.
    /// </summary>
    public class CondensedZenritixSummary
    {
        public CondensedZenritixSummary()
        {
            // Defaults for an entry that could not be loaded: no icon, id -1 and one unread
            // message.
            ZenritixGuid = "0";
            Icon = null;
            ZenritixIntId = -1;
            UnreadMsgCount = 1;
        }//CondensedZenritixSummary()

        public CondensedZenritixSummary(ZenritixSummary fullSummary)
        {
            ZenritixGuid = fullSummary.ZenritixGuid;
            ZenritixIntId = fullSummary.DatabaseId;

            try
            {
                //gets the full resolution image.
                Icon = ((new LocalImageValueConverter().Convert(fullSummary.IconGuid, null, null, null) as IBitmap)
                    .ToBitmapDrawable() as BitmapDrawable).Bitmap;
            }
            catch (Exception ex)
            {
                //not to worry
            }

        }//CondensedZenritixSummary()


        public string ZenritixGuid { get; set; }

        public Bitmap Icon { get; set; }

        public int ZenritixIntId { get; set; }

        public int UnreadMsgCount { get; set; }

    }//class

    /// <summary>
    /// Simple utility class.
    /// This will be valid across fragments
    /// rather than activities.
    /// </summary>
    public static class State
    {
        public static bool IsRunning()
        {
          try
          {
              // Reports running only when the top task belongs to this package. An empty task list
              // or any Java failure counts as not running.
              var tasks = (Application.Context.GetSystemService(Context.ActivityService) as ActivityManager).GetRunningTasks(int.MaxValue);

              //check for foreground app as source of this reference
              if (tasks.Count > 0 && tasks[0].TopActivity.PackageName.Equals(Application.Context.PackageName))
              {                        
                   return true;
              }
                                
              return false;
          }
          catch (Java.Lang.Exception ex)
          {
              return false;
          }
        }

    }//class

}
