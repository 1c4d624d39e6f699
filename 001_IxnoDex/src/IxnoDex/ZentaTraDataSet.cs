/*
 * Holds two public string lists that stay null until a caller assigns them.
 */
using System.Collections.Generic;

namespace IxnoDex
{
    class ZentaTraDataSet
    {
        public List<string> NameList;
        public List<string> ConfigList;
    }

}
