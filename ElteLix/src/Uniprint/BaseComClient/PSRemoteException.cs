namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using ElteLix.Com;

    /// <summary>
    /// An action the server's data does not allow, with the message for the user who asked for it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [Serializable]
    public class PSRemoteException : PSComException
    {
        public PSRemoteException(string message)
            : base(message)
        {
        }

        protected PSRemoteException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
