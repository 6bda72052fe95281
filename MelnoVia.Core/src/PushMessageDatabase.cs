/*
 * Stores push messages in memory and persists the whole list to Akavache's LocalMachine cache
 * under one key. Each message is tied to a summary's DatabaseId, which is looked up from
 * ZenritixSummaryDatabase by guid, so adding, reading and deleting all need that summary to exist.
 * AddMessage rejects near-duplicates and stamps each new message with an id and an expiry time.
 * GetMessages hides expired entries, which stay stored until DeleteAllMessages drops every message
 * of that summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Akavache;
using MelnoVia.Core.Models;
using Splat;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace MelnoVia.Core
{
    public class PushMessageDatabase
    {
        private static PushMessageDatabase _instance;
        private static readonly object _instanceLock = new object();
        /// <summary>
        /// Fifteen days, counted from a message's MessageReceived time rather than from when it is
        /// added.
        /// </summary>
        TimeSpan _expiryDelay = new TimeSpan(15, 0, 0, 0);
        
        const string PUSHMESSAGEDATAKEY = "pushmessagedatabase";
        protected List<PushMessageEntry> _messageData;

        public static PushMessageDatabase Instance
        {
            // A separate lock object guards creation, while the write method locks the instance
            // itself.
            get { lock (_instanceLock) return _instance??(_instance = new PushMessageDatabase()); }
        }

        public PushMessageDatabase()
        {
            try
            {
                // Blocks on the cache read; a missing key or any other failure leaves an empty
                // list.
                _messageData = BlobCache.LocalMachine.GetObject<List<PushMessageEntry>>(PUSHMESSAGEDATAKEY).ToTask().Result;
            }
            catch (Exception e)
            {
                _messageData = new List<PushMessageEntry>();
            }
        }

        void ThreadsafeWrite ()
        {
            lock (_instance)
            {
                _ = BlobCache.LocalMachine.InsertObject<List<PushMessageEntry>>(PUSHMESSAGEDATAKEY, _messageData).ToTask().Result;
            }
        }

        public bool AddMessage (string whichZenritixGuid, PushMessageEntry theMessage, bool isUnread)
        {
            var currentZenritix = ZenritixSummaryDatabase.Instance.GetSummary(whichZenritixGuid);
            if (currentZenritix == null)
            {
                return false;
            }
            var zenritixId = currentZenritix.DatabaseId;

            // dupecheck
            var anyDupes = _messageData.Where(mg => mg.ZenritixId == zenritixId).Any(x => CheckDuplicate(x, theMessage));
            if (anyDupes)
            {
                return false;
            }

			theMessage.ZenritixId = zenritixId;
            // Because expiry counts from receipt, a message received 16 days ago is stored already
            // expired and is never shown by GetMessages.
            var expiration = theMessage.MessageReceived + _expiryDelay;
			// In an unchecked context the cast keeps only the low 32 bits of the tick count, so
			// the id can be negative.
			theMessage.MessageId = (int) DateTime.UtcNow.Ticks;
            theMessage.ZenritixId = zenritixId;
            theMessage.MessageExpirationTime = expiration;
            _messageData.Add(theMessage);
            ThreadsafeWrite();

            return true;
        }

        bool CheckDuplicate (PushMessageEntry dbMessage, PushMessageEntry theMessage)
        {
            // A duplicate has identical content (ordinal, case-sensitive) received less than 10
            // minutes apart in either direction, e.g. 12:00 and 12:09 match but 12:00 and 12:10 do
            // not.
            return (Math.Abs((theMessage.MessageReceived - dbMessage.MessageReceived).TotalMinutes) < 10 && string.CompareOrdinal(dbMessage.MessageContent, theMessage.MessageContent)==0);
        }

        public List<PushMessageEntry> GetMessages(string whichZenritixGuid)
        {
            var currentZenritix = ZenritixSummaryDatabase.Instance.GetSummary(whichZenritixGuid);
            // A guid with no stored summary matches no message, so it gets the placeholder below.
            int? zenritixId = currentZenritix?.DatabaseId;

            // Keeps only unexpired messages for this summary, newest first.
            var toReturn = _messageData.Where(msg => msg.ZenritixId == zenritixId && msg.MessageExpirationTime > DateTime.UtcNow)
                               .OrderByDescending(msg => msg.MessageReceived)
                               .ToList();
            if (!toReturn.Any())
            {
                // The placeholder is only returned, never stored, and carries no summary id or
                // message id.
                var noneResult = new List<PushMessageEntry>();
                noneResult.Add(new PushMessageEntry()
                            {
                             MessageContent="No messages.",
                             MessageReceived = DateTime.UtcNow,
                             MessageExpirationTime = DateTime.UtcNow}
                                
                              );
                return noneResult;
            }

            return toReturn;
        }

		public void DeleteAllMessages (string whichZenritixGuid)
		{
            var currentZenritix = ZenritixSummaryDatabase.Instance.GetSummary(whichZenritixGuid);
			if (currentZenritix == null)
			{
				return;
			}
			var zenritixId = currentZenritix.DatabaseId;
            // Replaces the field with a new filtered list instead of removing entries in place.
            _messageData = _messageData.Where(pme => pme.ZenritixId != zenritixId).ToList();
            ThreadsafeWrite();
		}
    }
}
