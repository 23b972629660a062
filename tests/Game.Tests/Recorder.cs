using System.Collections.Generic;

namespace Game.Tests
{
    /// <summary>A listener that keeps the responses a command hands it.</summary>
    public sealed class Recorder : INetworkResponseListener
    {
        public readonly List<INetworkResponse> Responses = new List<INetworkResponse>();
        public void HandleResponse(INetworkResponse response) { Responses.Add(response); }
    }
}
