using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;
using System.Threading;
using System.Linq;

namespace Product_Configuration_Tool.ClassesRessouces.Tools
{
    /// <summary>
    /// Multi-Thread-ObservableCollection, which inherits from ObservableCollection<> 
    /// like the original class and provides a non-blocking, asynchronous change of
    /// the collection.
    /// It also ensures that INotifyCollectionChanged calls are delegated to 
    /// the right thread, if the target is a Dispatcher object. This fixes 
    /// the NotSupportedException, whenever the collection is bound to a (GUI)-control.
    /// </summary>
    /// <typeparam name="T">Type of objects, the collection holds</typeparam>
    public class MTObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// this is the root of the class. It overrides the OnCollectionChanged 
        /// function of ObservableCollection and prevents the exception!
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// Each handler is called separately so that one bound to a dispatcher thread can be
        /// marshalled on its own while the others still run synchronously.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // The handler field is copied to a local first so that a subscriber detaching on
                // another thread between the null test and the call cannot leave a null delegate.
                NotifyCollectionChangedEventHandler CollChanged = CollectionChanged;
                if (CollChanged != null)
                {
                    Delegate[] InvocationList = CollChanged.GetInvocationList();
                    for (int i = 0; i < InvocationList.Length; i++)
                    {
                        NotifyCollectionChangedEventHandler eh = (NotifyCollectionChangedEventHandler)InvocationList[i];
                        var dispatcherObject = eh.Target as DispatcherObject;
                        if (dispatcherObject != null)
                        {
                            Dispatcher dispatcher = dispatcherObject.Dispatcher;
                            if (dispatcher != null && !dispatcher.CheckAccess())
                            {
                                // A handler on another thread receives a Reset rather than the
                                // original arguments, because by the time the queued call runs the
                                // indices in e may no longer match the collection; Reset makes the
                                // bound control reread everything.
                                dispatcher.BeginInvoke(
                                    (Action)(() => eh(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset))),
                                    DispatcherPriority.DataBind);

                                // The marshalled handler must not also be called directly, or it
                                // would run on the wrong thread.
                                continue;
                            }
                        }
                        // Handlers without a dispatcher, or already on the right thread, get the
                        // real change arguments immediately.
                        eh(this, e);
                    }
                }
            }
            catch(Exception c)
            {
                // Errors from any handler are logged and swallowed, so one failing subscriber
                // stops notification for the handlers after it in the list.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, c);
            }
        }
    }
}
