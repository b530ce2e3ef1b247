/*
 * Maps one row of the Statistics table to an object whose edits LINQ to SQL can track. Every
 * column setter compares the new value with the stored one and, only when they differ, raises
 * PropertyChanging before writing the field and PropertyChanged with the property's name
 * afterwards, so assigning an unchanged value raises nothing. The primary key is composite: user,
 * database, category, card and timestamp together identify a row, so one card can hold many rows
 * that differ only by time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BlitzStats
{
    [System.Data.Linq.Mapping.TableAttribute(Name = "Statistics")]
    public class StatisticsData : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Private fields

        /// <summary>
        /// Each field is named in its column's Storage setting, so LINQ to SQL fills these fields
        /// directly when it loads rows, without running the setters or raising their events.
        /// </summary>
        private string _UserID;
        private string _DatabaseID;
        private string _CategoryID;
        private string _CardID;
        private DateTime _TimeStamp;
        private int _Value;
        private bool _LearnMode;

        #endregion

        #region Parameterless constructor

        /// <summary>
        /// LINQ to SQL needs a parameterless constructor to create an instance for each row a query
        /// returns.
        /// </summary>
        public StatisticsData()
        {
        }

        #endregion

        #region Table columns

        /// <summary>
        /// First of five key columns; the NOT NULL database type and CanBeNull = false mean a row
        /// needs a non-null UserID before it can be stored.
        /// </summary>
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UserID", DbType = "NVarChar(50) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string UserID
        {
            get
            {
                return this._UserID;
            }
            set
            {
                // String != compares contents, so assigning an equal string from a different
                // instance does not mark the row as changed.
                if ((this._UserID != value))
                {
                    this.SendPropertyChanging();
                    this._UserID = value;
                    this.SendPropertyChanged("UserID");
                }
            }
        }

        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DatabaseID", DbType = "NVarChar(50) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string DatabaseID
        {
            get
            {
                return this._DatabaseID;
            }
            set
            {
                if ((this._DatabaseID != value))
                {
                    this.SendPropertyChanging();
                    this._DatabaseID = value;
                    this.SendPropertyChanged("DatabaseID");
                }
            }
        }

        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CategoryID", DbType = "NVarChar(50) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string CategoryID
        {
            get
            {
                return this._CategoryID;
            }
            set
            {
                if ((this._CategoryID != value))
                {
                    this.SendPropertyChanging();
                    this._CategoryID = value;
                    this.SendPropertyChanged("CategoryID");
                }
            }
        }

        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CardID", DbType = "NVarChar(50) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string CardID
        {
            get
            {
                return this._CardID;
            }
            set
            {
                if ((this._CardID != value))
                {
                    this.SendPropertyChanging();
                    this._CardID = value;
                    this.SendPropertyChanged("CardID");
                }
            }
        }

        /// <summary>
        /// The timestamp is the key part that lets the same user, database, category and card hold
        /// several rows, one per moment.
        /// </summary>
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TimeStamp", DbType = "DateTime NOT NULL", IsPrimaryKey = true)]
        public System.DateTime TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if ((this._TimeStamp != value))
                {
                    this.SendPropertyChanging();
                    this._TimeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Value and LearnMode are the only columns outside the key, so they are what an update to
        /// an existing row can change.
        /// </summary>
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Value", DbType = "Int NOT NULL")]
        public int Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                if ((this._Value != value))
                {
                    this.SendPropertyChanging();
                    this._Value = value;
                    this.SendPropertyChanged("Value");
                }
            }
        }

        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LearnMode", DbType = "Bit NOT NULL")]
        public bool LearnMode
        {
            get
            {
                return this._LearnMode;
            }
            set
            {
                if ((this._LearnMode != value))
                {
                    this.SendPropertyChanging();
                    this._LearnMode = value;
                    this.SendPropertyChanged("LearnMode");
                }
            }
        }

        #endregion

        #region Implement interfaces

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Runs before a field is overwritten, so a listener can still read the old value. It
        /// passes a shared argument with an empty property name, so handlers cannot tell which
        /// property is about to change.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            // The event is null when nothing is subscribed, and invoking it then would throw a
            // NullReferenceException.
            if ((this.PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// A single static instance serves every changing notification, so no new argument object
        /// is created on each set.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs =
            new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Unlike SendPropertyChanging, this creates new arguments carrying the name; for example,
        /// setting Value from 3 to 4 raises PropertyChanged with "Value", while setting 4 again
        /// raises nothing.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
