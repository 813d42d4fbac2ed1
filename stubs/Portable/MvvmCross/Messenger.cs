// Stand-in for the MvvmCross Messenger plugin: publish/subscribe of MvxMessage by type, weak or strong subscriptions.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Base;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public object Sender { get; }
    }

    public enum MvxReference { Weak, Strong }

    // Keeps a weak subscription's action alive while the subscriber keeps the token; Dispose unsubscribes.
    public sealed class MvxSubscriptionToken : IDisposable
    {
        readonly Action<Guid> _dispose;
        readonly object _keepAlive;

        internal MvxSubscriptionToken(Guid id, Action<Guid> dispose, object keepAlive)
        {
            Id = id;
            _dispose = dispose;
            _keepAlive = keepAlive;
        }

        public Guid Id { get; }

        public void Dispose() => _dispose(Id);
    }

    /// <summary>
    /// Lacks members of MvvmCross's IMvxMessenger such as SubscribeOnThreadPoolThread and
    /// CountSubscriptionsFor.
    /// </summary>
    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage;
        bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        sealed class Subscription
        {
            public Guid Id = Guid.NewGuid();
            public Func<Action<MvxMessage>> Deliverer; // null once a weak subscriber is gone
            public bool OnMainThread;
        }

        readonly Dictionary<Type, List<Subscription>> _subscriptions = new Dictionary<Type, List<Subscription>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak) where TMessage : MvxMessage
            => Add(deliveryAction, reference, false);

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak) where TMessage : MvxMessage
            => Add(deliveryAction, reference, true);

        /// <summary>
        /// Subscribing and unsubscribing publish no MvxSubscriberChangeMessage here, unlike
        /// MvvmCross's hub.
        /// </summary>
        MvxSubscriptionToken Add<TMessage>(Action<TMessage> deliveryAction, MvxReference reference, bool onMainThread) where TMessage : MvxMessage
        {
            if (deliveryAction == null)
                throw new ArgumentNullException(nameof(deliveryAction));
            var subscription = new Subscription { OnMainThread = onMainThread };
            if (reference == MvxReference.Strong)
            {
                subscription.Deliverer = () => m => deliveryAction((TMessage)m);
            }
            else
            {
                var weak = new WeakReference<Action<TMessage>>(deliveryAction);
                subscription.Deliverer = () => weak.TryGetTarget(out var action) ? m => action((TMessage)m) : null;
            }
            var token = new MvxSubscriptionToken(subscription.Id, id => Remove(typeof(TMessage), id), reference == MvxReference.Weak ? deliveryAction : null);
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var list))
                    _subscriptions[typeof(TMessage)] = list = new List<Subscription>();
                list.Add(subscription);
            }
            return token;
        }

        void Remove(Type messageType, Guid id)
        {
            lock (_subscriptions)
                if (_subscriptions.TryGetValue(messageType, out var list))
                    list.RemoveAll(s => s.Id == id);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage
        {
            if (subscriptionToken != null)
                Remove(typeof(TMessage), subscriptionToken.Id);
        }

        // The live subscriptions for a message type; dead weak ones are dropped on the way.
        List<(Subscription Subscription, Action<MvxMessage> Deliver)> Live(Type messageType)
        {
            var live = new List<(Subscription, Action<MvxMessage>)>();
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(messageType, out var list))
                    return live;
                foreach (var s in list.ToList())
                {
                    var deliver = s.Deliverer();
                    if (deliver == null)
                        list.Remove(s);
                    else
                        live.Add((s, deliver));
                }
            }
            return live;
        }

        public bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage => Live(typeof(TMessage)).Count > 0;

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            foreach (var (subscription, deliver) in Live(message.GetType()))
            {
                if (subscription.OnMainThread && Mvx.IoCProvider.CanResolve<IMvxMainThreadDispatcher>())
                    Mvx.IoCProvider.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() => deliver(message));
                else
                    deliver(message);
            }
        }
    }
}
