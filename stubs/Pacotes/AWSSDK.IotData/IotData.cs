// Stands in for AWSSDK.IotData (AmazonIotDataClient, Model.UpdateThingShadowRequest): the app declares the client
// and builds a shadow update without sending it, so these only hold what they are given.
using System.IO;

namespace Amazon.IotData
{
    public class AmazonIotDataClient
    {
    }
}

namespace Amazon.IotData.Model
{
    public class UpdateThingShadowRequest
    {
        public string ThingName { get; set; }
        public MemoryStream Payload { get; set; }
    }
}
