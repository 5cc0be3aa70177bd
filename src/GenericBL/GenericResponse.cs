/*
 * Carries one call's result: a data set, a success flag, a numeric code and a list of messages
 * that starts empty.
 */
using System.Collections.Generic;
using System.Data;

namespace LORVETRO.GenericBL
{
    public class GenericResponse
    {
        public DataSet ResponseDataset { get; set; }
        public bool ResponseStatus { get; set; }
        public int ResponseCode { get; set; }
        public List<string> Messages { get; } = new List<string>();
    }
}
