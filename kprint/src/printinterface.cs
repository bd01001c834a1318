/*
 * Declares an empty public class that holds no members, state or behavior.
 */
using System.Drawing.Printing;
using System.Reflection.Emit;
using System.Xml.Serialization;
using System.Data.SqlClient;

namespace kprint
{
 public class printinterface
 {
 }
}
