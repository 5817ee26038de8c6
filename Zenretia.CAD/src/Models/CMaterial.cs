using System.ComponentModel;

namespace Zenretia.CAD.Models
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CMaterial : NotifyBase, IEquatable<CMaterial>
    {
        #region Properties

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public int ColorNo
        {
            get => _colorNo;
            set => SetProperty(ref _colorNo, value);
        }
        #endregion Properties
        private int _colorNo;
        private string _name = string.Empty;

        #region Constructors
        public CMaterial()
        {
        }

        public CMaterial(string name)
        {
            Name = name;
        }
        #endregion Constructors

        #region Methods
        /// <summary> Converts the current Instance to a new instance of CMaterial. </summary>
        /// <returns> A new instance of CMaterial. </returns>
        public CMaterial Clone()
        {
            return new CMaterial()
            {
                Name = Name,
                ColorNo = ColorNo,
            };
        }


        #endregion Methods

        #region Operators
        public static bool operator ==(CMaterial? obj1, CMaterial? obj2)
        {
            if (ReferenceEquals(obj1, obj2)) return true;
            if (obj1 is null) return false;
            return obj1.Equals(obj2);
        }

        public static bool operator !=(CMaterial? obj1, CMaterial? obj2)
        {
            return !(obj1 == obj2);
        }
        #endregion Operators

        #region IEquatable

        /// <summary>
        /// Indicates whether the current material is equal to another material.
        /// </summary>
        /// <param name="material">A material to compare with this object.</param>
        /// <returns>
        /// <see langword="true"/> if the current material is equal to the <paramref name="material"/> 
        /// parameter; otherwise, <see langword="false"/>.
        /// </returns>
        public bool Equals(CMaterial? material)
        {
            if (ReferenceEquals(this, material)) return true;
            if (material is null) return false;
            if (!material.Name.Equals(Name)) return false;
            if (material.ColorNo != ColorNo) return false;
            return true;
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current instance.</param>
        /// <returns>
        /// <see langword="true"/> if this object and <paramref name="obj"/> are equal; otherwise, <see langword="false"/>.</returns>
        public override bool Equals(object? obj)
        {
            return Equals(obj as CMaterial);
        }

        /// <summary>
        /// Gets the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            return HashCode.Combine(Name, ColorNo);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return Name;
        }
        #endregion IEquatable
    }

}
