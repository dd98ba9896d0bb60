#region

using System;
using System.Linq;

#endregion

namespace DORVODOR.CoreLib
{
    /// <summary>
    /// Adapts an IEventHandler call to a delegate, passing the event arguments as the delegate's
    /// parameters.
    /// </summary>
    public class DORVODOREventToDelegateEvent : IEventHandler
    {
        private Delegate _eventHandler;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DORVODOREventToDelegateEvent" /> class.
        /// </summary>
        public DORVODOREventToDelegateEvent(Delegate eventHandler)
        {
            _eventHandler = eventHandler;
        }

        /// <summary>
        ///     Handles the specified object[].
        /// </summary>
        /// <param name="args">The args.</param>
        public void Handle(IInteropEnumerable args)
        {
            object[] objargs;
            if (args != null)
            {
                objargs = args.Cast<Object>().ToArray();
            }
            else
            {
                // Null args invoke the delegate with no arguments. The count and types must match
                // its parameters, or DynamicInvoke throws.
                objargs = new object[0];
            }

            _eventHandler.DynamicInvoke(objargs);
        }
    }
}
