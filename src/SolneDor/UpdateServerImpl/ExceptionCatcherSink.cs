/*
 * Puts a guard sink in front of a binary formatter sink that deserializes at the low type filter
 * level. Each incoming call goes through ProcessMessage, which first removes expired entries from
 * a table of caller addresses. A listed caller gets an empty completed reply. Any other call is
 * passed down the chain, and if its ReturnMessage carries an exception, the caller's address is
 * recorded with the current time. That address is then refused until 300 seconds have passed.
 * Concurrent calls share the table under its own lock.
 */
using SolneDor.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters;

namespace SolneDor.UpdateServerImpl
{
    class ExceptionCatcherSinkProvider : IServerChannelSinkProvider
    {
        public IServerChannelSinkProvider Next { get; set; }

        public ExceptionCatcherSinkProvider()
        {
            // Next is settable, so this default chain can be replaced. When Next is null,
            // CreateSink passes a null next sink.
            Next = new BinaryServerFormatterSinkProvider()
            {
                TypeFilterLevel = TypeFilterLevel.Low
            };
        }

        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            IServerChannelSink nextSink = null;

            if (Next != null)
                nextSink = Next.CreateSink(channel);

            return new ExceptionCatcherSink(nextSink);
        }

        public void GetChannelData(IChannelDataStore channelData)
        {
        }
    }

    class ExceptionCatcherSink : BaseChannelObjectWithProperties, IServerChannelSink
    {
        /// <summary>
        /// Measured in seconds, both for expiry and in the log text.
        /// </summary>
        private const int timeout = 300;

        public IServerChannelSink NextChannelSink { get; }

        private readonly Logger _log = LoggerFactory.GetLogger(typeof(ExceptionCatcherSink));

        /// <summary>
        /// Maps each caller address to the time of its last failing call. Entries are read and
        /// changed only under a lock on this dictionary.
        /// </summary>
        private Dictionary<IPAddress, DateTime> _securityViolationsByIPAddress = new Dictionary<IPAddress, DateTime>();

        public ExceptionCatcherSink(IServerChannelSink nextSink)
        {
            NextChannelSink = nextSink;
        }

        private void CatchException(IMessage responseMsg, IPAddress ip)
        {
            // Null responses and non-ReturnMessage responses are not inspected, because the `is`
            // test is false for them.
            if (!(responseMsg is ReturnMessage))
                return;

            var retMsg = responseMsg as ReturnMessage;

            if (retMsg.Exception != null)
            {
                _log.Error(nameof(CatchException), retMsg.Exception.Message);
                // If two concurrent failing calls come from the same address, the second Add
                // throws on the duplicate key. That exception is logged by the catch in
                // ProcessMessage, and the remaining log lines are skipped.
                lock (_securityViolationsByIPAddress)
                    _securityViolationsByIPAddress.Add(ip, DateTime.Now);

                _log.Error(nameof(CatchException), retMsg.Exception.GetBaseException().Message);

                _log.Error(nameof(CatchException), "Exception during processing of message! IpAddress " + ip + " is blocked for " + timeout + " seconds for security reasons");
            }
        }

        /// <summary>
        /// The caller must already hold the dictionary lock. For example, an entry stamped 12:00:00
        /// is removed at 12:05:01 (301 s &gt; 300 s) but kept at exactly 12:05:00.
        /// </summary>
        private void CleanSecurityViolationsByIPAddress()
        {
            var keys = new List<IPAddress>();

            foreach (var element in _securityViolationsByIPAddress)
            {
                if ((DateTime.Now - element.Value) > TimeSpan.FromSeconds(timeout))
                {
                    //do not modificate collection inside of foreach loop..
                    keys.Add(element.Key);
                }
            }

            foreach (var key in keys)
            {
                _securityViolationsByIPAddress.Remove(key);
            }
        }

        #region IServerChannelSink Members

        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, Object state, IMessage msg, ITransportHeaders headers)
        {
            // This sink writes no stream of its own.
            return null;
        }

        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            IPAddress ip = requestHeaders["__IPAddress"] as IPAddress;

            // Calls of several clients run on several threads: they share the dictionary under its lock.
            lock (_securityViolationsByIPAddress)
            {
                // Cleaning up before the lookup lets an address through once its 300 seconds have
                // passed.
                CleanSecurityViolationsByIPAddress();

                if (_securityViolationsByIPAddress.ContainsKey(ip))
                {
                    // A refused call returns Complete with no message, headers or stream, so the
                    // next sink never runs.
                    responseHeaders = null;
                    responseMsg = null;
                    responseStream = null;
                    return ServerProcessing.Complete;
                }
            }

            //'push' ourselves into the stack so we can get called again
            sinkStack.Push(this, null);

            //now call the next sink in the chain
            ServerProcessing retValue = NextChannelSink.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);

            // A failure while logging or recording is logged instead of replacing the response the
            // next sink already produced.
            try
            {
                CatchException(responseMsg, ip);
            }
            catch (Exception e)
            {
                _log.Error(nameof(ProcessMessage), e.Message);
            }

            switch (retValue)
            {
                // Complete and OneWay expect no later response callback, so this sink is popped.
                // Async stores it, so AsyncProcessResponse is called later.
                case ServerProcessing.Complete:
                    {
                        sinkStack.Pop(this);
                        break;
                    }
                case ServerProcessing.OneWay:
                    {
                        sinkStack.Pop(this);
                        break;
                    }
                case ServerProcessing.Async:
                    {
                        sinkStack.Store(this, null);
                        break;
                    }
            }
            return retValue;
        }

        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state,
                          IMessage msg, ITransportHeaders headers, Stream stream)
        {
            // Async responses are forwarded unchanged, without the exception check.
            sinkStack.AsyncProcessResponse(msg, headers, stream);
        }

        #endregion
    }
}
