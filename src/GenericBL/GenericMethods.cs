using System.Data;

namespace LORVETRO.GenericBL
{
    public static class GenericMethods
    {
        /// <summary>
        /// Takes the premium recommendations (rows whose bPremium flag is set) out of each table of
        /// the set and gives the set back.
        /// </summary>
        public static DataSet BlockPremiumReco(DataSet dsReco)
        {
            foreach (DataTable dtReco in dsReco.Tables)
            {
                foreach (DataRow drPremium in dtReco.Select("bPremium = True"))
                {
                    dtReco.Rows.Remove(drPremium);
                }
            }
            return dsReco;
        }
    }
}
