/*
 * Extension methods that grow ExecutionResultMessage arrays without duplicates, judged by
 * ExecutionResultMessage.Equals. Each returns either one of its inputs or a new array and never
 * writes into an input, so callers must keep the returned array. AddMessage appends one item; the
 * two AddMessages overloads append an array or an IList with the same merge logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Templates
{

    public static class ExecutionResultMessageHelpers
    {
        public static ExecutionResultMessage[] AddMessage(
            this ExecutionResultMessage[] messages,
            ExecutionResultMessage message)
        {
            // A null message is ignored and the original array, possibly null, comes back.
            if (message == null) return messages;

            // A null or empty array becomes a fresh one-element array.
            if (messages == null || messages.Length == 0) return new[] { message };

            var messagesLength = messages.Length;

            for (var i = 0; i < messagesLength; i++)
            {
                // Already present: the same array instance is returned, so a reference comparison
                // tells the caller nothing was added.
                if (message.Equals(messages[i])) return messages;
            }

            var newMessages = new ExecutionResultMessage[messagesLength + 1];

            for (var i = 0; i < messagesLength; i++)
            {
                newMessages[i] = messages[i];
            }

            newMessages[messagesLength] = message;

            return newMessages;
        }

        public static ExecutionResultMessage[] AddMessages(
            this ExecutionResultMessage[] messages,
            ExecutionResultMessage[] appendMessages)
        {
            if (appendMessages == null || appendMessages.Length == 0) return messages;
            // Returns appendMessages itself, unfiltered: duplicates inside it are kept, and the
            // caller then shares that array.
            if (messages == null || messages.Length == 0) return appendMessages;

            var length = messages.Length;
            var appendLength = appendMessages.Length;
            var mergedLength = length + appendLength;

            var mergedMessages = new ExecutionResultMessage[mergedLength];

            var mergedIndex = 0;
            for (var i = 0; i < length; i++)
            {
                mergedMessages[mergedIndex++] = messages[i];
            }

            for (var i = 0; i < appendLength; i++)
            {
                var alreadyExists = false;

                var currentAppendMessage = appendMessages[i];

                // Entries of appendMessages must be non-null, since Equals is called on each; only
                // the original items are checked, not ones appended earlier in this loop, so [A]
                // plus [A, B, B] gives [A, B, B].
                for (var j = 0; j < length; j++)
                {
                    if (currentAppendMessage.Equals(messages[j])) alreadyExists = true;
                }

                if (!alreadyExists) mergedMessages[mergedIndex++] = currentAppendMessage;
            }

            // Trim the slots reserved for skipped duplicates: [A, B] plus [B, C] allocates 4,
            // fills 3 and resizes to [A, B, C].
            if (mergedIndex < mergedMessages.Length)
                Array.Resize(ref mergedMessages, mergedIndex);

            return mergedMessages;
        }

        /// <summary>
        /// Same merge as the array overload, reading from an IList.
        /// </summary>
        public static ExecutionResultMessage[] AddMessages(
            this ExecutionResultMessage[] messages,
            IList<ExecutionResultMessage> appendMessages)
        {
            if (appendMessages == null || appendMessages.Count == 0) return messages;
            // ToArray copies the list, unlike the array overload, which returns its argument.
            if (messages == null || messages.Length == 0) return appendMessages.ToArray();

            var length = messages.Length;
            var appendLength = appendMessages.Count;
            var mergedLength = length + appendLength;

            var mergedMessages = new ExecutionResultMessage[mergedLength];

            var mergedIndex = 0;
            for (var i = 0; i < length; i++)
            {
                mergedMessages[mergedIndex++] = messages[i];
            }

            for (var i = 0; i < appendLength; i++)
            {
                var alreadyExists = false;

                var currentAppendMessage = appendMessages[i];

                for (var j = 0; j < length; j++)
                {
                    if (currentAppendMessage.Equals(messages[j])) alreadyExists = true;
                }

                if (!alreadyExists) mergedMessages[mergedIndex++] = currentAppendMessage;
            }

            if (mergedIndex < mergedMessages.Length)
                Array.Resize(ref mergedMessages, mergedIndex);

            return mergedMessages;
        }

    }

}
