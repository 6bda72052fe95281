// Stand-in for the portable parts of the MvvmCross 4.x plug-ins Messenger, Json (on Newtonsoft.Json), Email
// and Color, each with the PluginLoader the app head's bootstrap actions name. Written from the callers.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender) { Sender = sender; }

        public object Sender { get; private set; }
    }

    /// <summary>Disposing it ends the subscription.</summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _unsubscribe;

        internal MvxSubscriptionToken(Action unsubscribe) { _unsubscribe = unsubscribe; }

        public void Dispose() => _unsubscribe();
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    /// <summary>
    /// Delivers synchronously on the publishing thread, in subscription order. Subscriptions are held strongly
    /// until their token is disposed (MvvmCross holds them weakly; the project keeps its tokens anyway).
    /// </summary>
    public class MvxMessenger : IMvxMessenger
    {
        private readonly List<(Type MessageType, MvxSubscriptionToken Token, Action<object> Deliver)> _subscriptions
            = new List<(Type, MvxSubscriptionToken, Action<object>)>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            MvxSubscriptionToken token = null;
            token = new MvxSubscriptionToken(() => { lock (_subscriptions) _subscriptions.RemoveAll(s => s.Token == token); });
            lock (_subscriptions) _subscriptions.Add((typeof(TMessage), token, message => deliveryAction((TMessage)message)));
            return token;
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            Action<object>[] deliveries;
            lock (_subscriptions) deliveries = _subscriptions.Where(s => s.MessageType == typeof(TMessage)).Select(s => s.Deliver).ToArray();
            foreach (var deliver in deliveries)
                deliver(message);
        }
    }

    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            if (!Mvx.TryResolve<IMvxMessenger>(out _))
                Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessenger());
        }
    }
}

namespace MvvmCross.Plugins.Json
{
    public class MvxJsonConverter : IMvxJsonConverter
    {
        public string SerializeObject(object toSerialise) => Newtonsoft.Json.JsonConvert.SerializeObject(toSerialise);
        public T DeserializeObject<T>(string inputText) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(inputText);
        public object DeserializeObject(Type type, string inputText) => Newtonsoft.Json.JsonConvert.DeserializeObject(inputText, type);
    }

    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            if (!Mvx.TryResolve<IMvxJsonConverter>(out _))
                Mvx.RegisterSingleton<IMvxJsonConverter>(new MvxJsonConverter());
        }
    }
}

namespace MvvmCross.Plugins.Email
{
    /// <summary>Implemented by the platform plug-in (MvvmCross.Plugins.Email.Droid.Plugin registers it).</summary>
    public interface IMvxComposeEmailTask
    {
        void ComposeEmail(string to, string cc, string subject, string body, bool isHtml);
    }

    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded() => MvxPluginManager.EnsurePlatformAdaptionLoaded<PluginLoader>();
    }
}

namespace MvvmCross.Plugins.Color
{
    /// <summary>The color plug-in's work is in its platform part (MvvmCross.Plugins.Color.Droid.Plugin).</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded() => MvxPluginManager.EnsurePlatformAdaptionLoaded<PluginLoader>();
    }
}
