/*
 * Gives derived models a numeric ID defaulting to -1, returned by CacheId as text and by
 * LocalStoreId as a number, plus property-change notification.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace com.cyrodor.Access.Models
{
    public abstract class BaseIdentity : Base, Identity, INotifyPropertyChanged {
		long mIdentityKey = -1;

		public long ID
		{
			get => mIdentityKey;
			set => mIdentityKey = value;
		}

		bool mNeedCleanUpOnDbV2 = false;

		/// <summary>
		/// Excluded from Newtonsoft.Json serialization, so it is left out of JSON output.
		/// </summary>
		[JsonIgnore]
		public bool NeedCleanUpOnDbV2
		{
			get => mNeedCleanUpOnDbV2;
			set => mNeedCleanUpOnDbV2 = value;
		}

		public virtual String CacheId() {
			return ID.ToString();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName supplies the calling member's name; the null check skips raising the
		/// event when there are no subscribers.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

	    protected BaseIdentity(){ }

		public virtual long LocalStoreId()
		{
			return ID;
		}
	}
}
