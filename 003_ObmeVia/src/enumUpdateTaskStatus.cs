/*
 * Task status values with explicit numbers: start 0, milestone 1, cancelled 2, completed 3, error
 * 4.
 */
using System.Windows;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Controls;

namespace ObmeVia {
    /// <summary>
    /// task status (table updates_taskstatus).
    /// </summary>
    public enum enumUpdateTaskStatus {
        start = 0, milestone = 1, cancelled = 2, completed = 3, error = 4
    }
}
