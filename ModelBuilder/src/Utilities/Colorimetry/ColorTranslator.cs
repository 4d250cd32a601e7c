namespace ModelBuilder.Utilities.Colorimetry {
    /// <summary>
    /// Defines a structure that represents an HSB (Hue, Saturation, Brightness) color
    /// </summary>
    public struct HSB {
        /// <summary>
        /// Represents a default, empty HSB value
        /// </summary>
        public static readonly HSB Empty = new HSB();

        /// <summary>
        /// The setters and the constructor clamp every component, so hue always lies in 0..360 and
        /// the other two in 0..1; a value of 400 is stored as 360.
        /// </summary>
        private double hue;
        private double saturation;
        private double brightness;

        /// <summary>
        /// Equality operator
        /// </summary>
        public static bool operator ==(HSB item1, HSB item2) {
            // Exact double comparison, so two colours that differ only by rounding are unequal.
            return item1.Hue == item2.Hue
                && item1.Saturation == item2.Saturation
                && item1.Brightness == item2.Brightness;
        }

        /// <summary>
        /// Not-equal operator
        /// </summary>
        public static bool operator !=(HSB item1, HSB item2) {
            return item1.Hue != item2.Hue
                || item1.Saturation != item2.Saturation
                || item1.Brightness != item2.Brightness;
        }

        /// <summary>
        /// Gets or sets the Hue component
        /// </summary>
        [System.ComponentModel.Description("Hue component")]
        public double Hue {
            get { return hue; }
            // Out-of-range input is clamped rather than wrapped, so a hue of 370 becomes 360, not
            // 10.
            set { hue = value > 360 ? 360 : value < 0 ? 0 : value; }
        }

        /// <summary>
        /// Gets or sets the Saturation component
        /// </summary>
        [System.ComponentModel.Description("Saturation component")]
        public double Saturation {
            get { return saturation; }
            set { saturation = value > 1 ? 1 : value < 0 ? 0 : value; }
        }

        /// <summary>
        /// Gets or sets the Brightness component
        /// </summary>
        [System.ComponentModel.Description("Brightness component")]
        public double Brightness {
            get { return brightness; }
            set { brightness = value > 1 ? 1 : value < 0 ? 0 : value; }
        }

        /// <summary>
        /// Initializes a new HSB instance
        /// </summary>
        /// <param name="h">hue</param>
        /// <param name="s">saturation</param>
        /// <param name="b">brightness</param>
        public HSB(double h, double s, double b) {
            // Same clamping as the setters, so a struct built here obeys the same ranges as one
            // built through the properties.
            hue = h > 360 ? 360 : h < 0 ? 0 : h;
            saturation = s > 1 ? 1 : s < 0 ? 0 : s;
            brightness = b > 1 ? 1 : b < 0 ? 0 : b;
        }

        /// <summary>
        /// Determines if a particular object is equal to this instance
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj) {
            // The type check keeps an HSL or a boxed value of another type from comparing equal to
            // an HSB.
            if (obj == null || this.GetType() != obj.GetType()) return false;
            return this == (HSB)obj;
        }
        
        /// <summary>
        /// Generates a hash code appropriate for this type
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode() {
            // XOR of the component hashes means values with swapped components can share a hash;
            // equality still separates them.
            return Hue.GetHashCode() ^ Saturation.GetHashCode() ^ Brightness.GetHashCode();
        }
    }

    /// <summary>
    /// Defines a structure that represents an HSL (Hue, Saturation, Luminance) color
    /// </summary>
    public struct HSL {
        /// <summary>
        /// Represents a default, empty HSL value
        /// </summary>
        public static readonly HSL Empty = new HSL();

        /// <summary>
        /// Same ranges as HSB: hue 0..360, saturation and luminance 0..1, enforced by the setters
        /// and the constructor.
        /// </summary>
        private double hue;
        private double saturation;
        private double luminance;

        /// <summary>
        /// Equality operator
        /// </summary>
        public static bool operator ==(HSL item1, HSL item2) {
            // Exact double comparison, so results of different arithmetic paths may compare
            // unequal.
            return item1.Hue == item2.Hue
                && item1.Saturation == item2.Saturation
                && item1.Luminance == item2.Luminance;
        }

        /// <summary>
        /// Not-equal operator
        /// </summary>
        public static bool operator !=(HSL item1, HSL item2) {
            return item1.Hue != item2.Hue
                || item1.Saturation != item2.Saturation
                || item1.Luminance != item2.Luminance;
        }

        /// <summary>
        /// Gets or sets the Hue component
        /// </summary>
        [System.ComponentModel.Description("Hue component")]
        public double Hue {
            get { return hue; }
            // Clamped, not wrapped: -10 is stored as 0.
            set { hue = value > 360 ? 360 : value < 0 ? 0 : value; }
        }

        /// <summary>
        /// Gets or sets the Saturation component
        /// </summary>
        [System.ComponentModel.Description("Saturation component")]
        public double Saturation {
            get { return saturation; }
            set { saturation = value > 1 ? 1 : value < 0 ? 0 : value; }
        }

        /// <summary>
        /// Gets or sets the Luminance component
        /// </summary>
        [System.ComponentModel.Description("Luminance component")]
        public double Luminance {
            get { return luminance; }
            set { luminance = value > 1 ? 1 : value < 0 ? 0 : value; }
        }

        /// <summary>
        /// Initialize a new HSL instance
        /// </summary>
        /// <param name="h">hue</param>
        /// <param name="s">saturation</param>
        /// <param name="l">luminance</param>
        public HSL(double h, double s, double l) {
            // Clamps each argument to the same ranges the setters use.
            hue = h > 360 ? 360 : h < 0 ? 0 : h;
            saturation = s > 1 ? 1 : s < 0 ? 0 : s;
            luminance = l > 1 ? 1 : l < 0 ? 0 : l;
        }

        /// <summary>
        /// Determines if a particular object is equal to this instance
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj) {
            // Rejects null and any object whose runtime type is not HSL before unboxing, so the
            // cast cannot throw.
            if (obj == null || this.GetType() != obj.GetType()) return false;
            return this == (HSL)obj;
        }
        
        /// <summary>
        /// Generates a hash code appropriate for this type
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode() {
            // Consistent with ==: equal values always produce equal hashes because the same three
            // components feed both.
            return Hue.GetHashCode() ^ Saturation.GetHashCode() ^ Luminance.GetHashCode();
        }
    }
}
