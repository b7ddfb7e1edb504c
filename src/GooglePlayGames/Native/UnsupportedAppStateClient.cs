/*
 * Implements AppStateClient with operations that always fail: loading and updating state each
 * throw NotImplementedException carrying the message given at construction, which is passed
 * through Misc.CheckNotNull.
 */
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Native
{
    internal class UnsupportedAppStateClient : AppStateClient
    {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message)
        {
            mMessage = GooglePlayGames.OurUtils.Misc.CheckNotNull(message);
        }

        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }

        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }
    }
}
