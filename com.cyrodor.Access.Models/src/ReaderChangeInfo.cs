/*
 * Pairs a ReaderChangeStatus with two lists of Reader objects, labelled new and old, filled either
 * through the three-argument constructor or afterwards through the properties.
 */
using com.cyrodor.Access.CoreUtils;
using System.Collections.Generic;


namespace com.cyrodor.Access.Models
{
    public class ReaderChangeInfo
    {
        /// <summary>
        /// Status defaults to Offline; with the parameterless constructor both lists remain null,
        /// so callers must check before iterating them.
        /// </summary>
        private ReaderChangeStatus status = ReaderChangeStatus.Offline;
        private IList<Reader> newReaders;
        private IList<Reader> oldReaders;

        public ReaderChangeStatus Status { get { return this.status; } set { this.status = value; } }
        public IList<Reader> NewReaders { get { return this.newReaders; } set { this.newReaders = value; } }
        public IList<Reader> OldReaders { get { return this.oldReaders; } set { this.oldReaders = value; } }

        public ReaderChangeInfo()
        {

        }

        /// <summary>
        /// Stores the list references as given, so later changes to the caller's lists are visible
        /// here.
        /// </summary>
        public ReaderChangeInfo(ReaderChangeStatus status, IList<Reader> newReaders, IList<Reader> oldReaders)
        {
            this.Status = status;
            this.NewReaders = newReaders;
            this.OldReaders = oldReaders;
        }
    }

}
