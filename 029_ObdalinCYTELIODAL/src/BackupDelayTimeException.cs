/*
 * Exception with a fixed message telling callers to retry the backup later.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    public class BackupDelayTimeException : Exception
    {
        public BackupDelayTimeException() : base("You have to wait 10 seconds to run a backup process again") { }
    }
}
