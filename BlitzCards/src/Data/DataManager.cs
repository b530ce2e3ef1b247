/*
 * Keeps the metadata of a loaded card set: an identifier, summary, author fields, edit permission
 * and categories. ClearMetadata resets the author and summary fields so they can be reused.
 * RegistrationDataChanged fills in the author from the registration name when no real author is
 * known. Only CanEdit and Categories raise change notifications.
 */
using System;
using System.Collections.ObjectModel;
using BlitzFramework.Presentation;
using System.Runtime.CompilerServices;

namespace BlitzCards.Data
{
    /// <summary>
    /// Holds a whole CardSet in memory together with its MetaData.
    /// </summary>
    public class DataManager : NotifyPropertyChanged
    {
        /// <summary>
        /// A fresh Guid is generated for every instance, so a new card set has an ID before
        /// anything is read.
        /// </summary>
        private Guid id = Guid.NewGuid(); //might be overwritten by read of CardSet
        public string ID
        {
            get
            {
                return id.ToString();
            }
            set
            {
                // The string must be in a Guid format; new Guid throws FormatException otherwise
                // and ArgumentNullException on null.
                id = new Guid(value);
            }
        }

        private string summary;
        public string Summary
        {
            get
            {
                return summary;
            }
            set
            {
                summary = value;
            }
        }

        private string createdBy;
        public string CreatedBy
        {
            get
            {
                return createdBy;
            }
            set
            {
                createdBy = value;
            }
        }

        private string modifiedBy;
        public string ModifiedBy
        {
            get
            {
                return modifiedBy;
            }
            set
            {
                modifiedBy = value;
            }
        }

        private bool canEdit = true;
        public bool CanEdit
        {
            get
            {
                return canEdit;
            }
            set
            {
                canEdit = value;
                OnPropertyChanged("CanEdit");
            }
        }

        private ObservableCollection<CardCategory> categories = new ObservableCollection<CardCategory>();
        public ObservableCollection<CardCategory> Categories
        {
            get
            {
                return categories;
            }
            set
            {
                categories = value;
                OnPropertyChanged("Categories");
            }
        }

        /// <summary>
        /// Removes the metadata of a cardset. This enables a instant use of this metadata
        /// for other new cardsets. After this method has been executed the user of
        /// BlitzCards needs to enter ALL data.
        /// </summary>
        public void ClearMetadata()
        {
            // ID and Categories are left as they are, and CanEdit goes back to true.
            ModifiedBy = null;
            CreatedBy = null;
            Summary = null;
            CanEdit = true;
        }

        public void RegistrationDataChanged()
        {
            // Only an empty or UNREGISTERED author is replaced, and then ModifiedBy is set too; an
            // existing author name is kept unchanged.
            if (String.IsNullOrEmpty(CreatedBy) || CreatedBy == "UNREGISTERED")
            {
                CreatedBy = Preferences.RegisterName;
                ModifiedBy = Preferences.RegisterName;
            }
        }
    }
}
