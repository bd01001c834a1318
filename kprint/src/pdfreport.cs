/*
 * Holds four public constants, two integers and two doubles, with no methods or instance state.
 */
using System.Drawing.Printing;
using System.Reflection.Emit;
using System.Xml.Serialization;
using System.Data.SqlClient;

namespace kprint
{
    public class pdfreport
    {
public const int MaxOszlop = 20;
public const int MAXSZINT = 10;
public const double C_SPACE = 0.5;
public const double R_SPACE = 1.5;
    }
}
