// Stand-in for System.Json (JsonObject), which NuGet does not serve here: only what
// src/ReceiveNetData.cs getSortJson uses, the collection of member names.
using System.Collections.Generic;

namespace System.Json
{
    public class JsonObject
    {
        readonly Dictionary<string, object> members = new Dictionary<string, object>();

        public ICollection<string> Keys => members.Keys;
    }
}
