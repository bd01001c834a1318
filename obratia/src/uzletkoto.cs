/*
 * Plain data holder for an integer id, a name string and a free-form param string; it has no
 * behaviour.
 */
using System.Data.SqlClient;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace obratia
{
    public class uzletkoto
    {
        public int uzkotoid { get; set; }

        public string uzkotonev { get; set; }

        public string param { get; set; }
    }
}
