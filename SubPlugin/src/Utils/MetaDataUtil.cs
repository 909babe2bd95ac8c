/*
 * Builds gRPC call metadata that carries the given hardware id under the hwid key.
 */
using Grpc.Core;

namespace SubPlugin.Utils
{
    public static class MetaDataUtil
    {
        private const string HwidKey = "hwid";
        
        public static Metadata GetHwIdMetadata(string hwId)
        {
            Metadata metadata = new Metadata();
            metadata.Add(HwidKey, hwId);
            return metadata;
        }
    }
}
