using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace fenrador
{
    public partial class fenrador : UserControl, PluginInterface
    {

        public string KertekListasqlosszeallit(obratia.Listaparams par)
        {
            string sqlstr = string.Empty;
            sqlstr += "select tcikk.cikod 'Cikkszám', c.chnev 'Cikknév', tcikk.stipus 'Státus', convert(varchar(12),sum(tcikk.kod)) 'Készlet', knev Beszállító ";
            sqlstr += "from tcikk inner join partner p on tcikk.cspartner = p.cspartner left outer join chbetu c on tcikk.cscsoport = c.glid ";
            // The view is joined only for a picked selection; the filters below refer to alias v,
            // so the join and the filters must be added under the same condition.
            if (par.kivcikk) sqlstr += "inner join v05cikark v on tcikk.cikod = v.cikod ";
            // The always-true condition lets each optional filter start with "and".
            sqlstr += "where 1 = 1 ";
            if (par.kivcikk)
            {
                sqlstr += "and v.listakod = " + par.listakod.ToString() + " ";
                sqlstr += "and v.uid = " + obratia.prgvar.Aktuseradat.kruserid.ToString() + " ";
                sqlstr += "and v.cikod is not null ";
            }
            // Every column that is not aggregated in the select must appear here, or the grouped
            // query fails.
            sqlstr += "group by tcikk.cikod, c.chnev, tcikk.stipus, knev order by c.chnev, tcikk.cikod ";

            return sqlstr;
        }
    }
}
