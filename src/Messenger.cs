/*
 * Routes string-keyed events to typed listeners through four static classes, one each for zero to
 * three arguments. Each class keeps listener delegates in the dictionary taken from
 * MessengerInternal.eventTable. AddListener combines a handler into the stored delegate,
 * RemoveListener subtracts it, and Broadcast invokes whatever is stored. Both listener methods and
 * the mode-taking Broadcast first call a MessengerInternal hook, and RemoveListener finishes with
 * OnListenerRemoved. Broadcast overloads without a mode use MessengerInternal.DEFAULT_MODE.
 */
using System;
using System.Collections.Generic;

// No parameters
static public class Messenger {

   /// <summary>
   /// Static initialization copies the reference from MessengerInternal.eventTable, and every
   /// method here indexes whatever dictionary that yields.
   /// </summary>
   static private Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

   static public void AddListener (string eventType, Callback handler) {
      MessengerInternal.OnListenerAdding(eventType, handler);
      // The indexer read throws KeyNotFoundException if eventType is not a key when this line
      // runs, which is after the hook. A stored null casts fine, and null plus handler yields just
      // handler. A stored delegate of another Callback type makes the cast throw
      // InvalidCastException.
      eventTable[eventType] = (Callback)eventTable[eventType] + handler;
   }

   static public void RemoveListener (string eventType, Callback handler) {
      MessengerInternal.OnListenerRemoving(eventType, handler);   
      // Delegate subtraction removes the last matching occurrence of handler. Removing the only
      // one leaves null under the key, and OnListenerRemoved runs after that write.
      eventTable[eventType] = (Callback)eventTable[eventType] - handler;
      MessengerInternal.OnListenerRemoved(eventType);
   }

   static public void Broadcast (string eventType) {
      Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
   }

   static public void Broadcast (string eventType, MessengerMode mode) {
      MessengerInternal.OnBroadcasting(eventType, mode);

      Delegate d;
      // An event nobody registered returns without error. A stored delegate of another Callback
      // shape fails the as-cast and throws the exception MessengerInternal builds.
      if (eventTable.TryGetValue(eventType, out d)) {
         Callback callback = d as Callback;
         if (callback != null) {
            // The multicast delegate runs handlers in the order they were added, and an exception
            // from one stops the rest.
            callback();
         } else {
            throw MessengerInternal.CreateBroadcastSignatureException(eventType);
         }
      }
   }
}

// One parameter
static public class Messenger<T> {

   /// <summary>
   /// Each closed type such as Messenger&lt;int&gt; has its own copy of this static field, but each
   /// is initialized from the same MessengerInternal.eventTable member, so a key registered with
   /// one argument shape is seen by the others.
   /// </summary>
   static private Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

   static public void AddListener (string eventType, Callback<T> handler) {
      MessengerInternal.OnListenerAdding(eventType, handler);
      eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
   }

   static public void RemoveListener (string eventType, Callback<T> handler) {
      MessengerInternal.OnListenerRemoving(eventType, handler);
      eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
      MessengerInternal.OnListenerRemoved(eventType);
   }

   static public void Broadcast (string eventType, T arg1) {
      Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
   }

   static public void Broadcast (string eventType, T arg1, MessengerMode mode) {
      MessengerInternal.OnBroadcasting(eventType, mode);

      Delegate d;
      if (eventTable.TryGetValue(eventType, out d)) {
         Callback<T> callback = d as Callback<T>;

         if (callback != null) {
            callback(arg1);
         } else {
            throw MessengerInternal.CreateBroadcastSignatureException(eventType);
         }
      }
   }
}

// Two parameters
static public class Messenger<T, U> {

   static private Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

   static public void AddListener (string eventType, Callback<T, U> handler) {
      MessengerInternal.OnListenerAdding(eventType, handler);
      eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
   }

   static public void RemoveListener (string eventType, Callback<T, U> handler) {
      MessengerInternal.OnListenerRemoving(eventType, handler);
      eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
      MessengerInternal.OnListenerRemoved(eventType);
   }

   static public void Broadcast (string eventType, T arg1, U arg2) {
      Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
   }

   static public void Broadcast (string eventType, T arg1, U arg2, MessengerMode mode) {
      MessengerInternal.OnBroadcasting(eventType, mode);

      Delegate d;
      if (eventTable.TryGetValue(eventType, out d)) {
         Callback<T, U> callback = d as Callback<T, U>;

         if (callback != null) {
            callback(arg1, arg2);
         } else {
            throw MessengerInternal.CreateBroadcastSignatureException(eventType);
         }
      }
   }
}

// Three parameters
static public class Messenger<T, U, V> {

   static private Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

   static public void AddListener (string eventType, Callback<T, U, V> handler) {
      MessengerInternal.OnListenerAdding(eventType, handler);
      eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
   }

   static public void RemoveListener (string eventType, Callback<T, U, V> handler) {
      MessengerInternal.OnListenerRemoving(eventType, handler);
      eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
      MessengerInternal.OnListenerRemoved(eventType);
   }

   static public void Broadcast (string eventType, T arg1, U arg2, V arg3) {
      Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
   }

   static public void Broadcast (string eventType, T arg1, U arg2, V arg3, MessengerMode mode) {
      MessengerInternal.OnBroadcasting(eventType, mode);

      Delegate d;
      if (eventTable.TryGetValue(eventType, out d)) {
         Callback<T, U, V> callback = d as Callback<T, U, V>;

         if (callback != null) {
            callback(arg1, arg2, arg3);
         } else {
            throw MessengerInternal.CreateBroadcastSignatureException(eventType);
         }
      }
   }
}
