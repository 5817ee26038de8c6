/*
 * Draws a wave along a user-given line whose shape is set by Height and Width. Create passes both
 * values and a factory that builds a CPath to CreateCurveLine from CLineSymbol. Changing Height or
 * Width rebuilds the curve, and Clone copies all state onto a locked new instance.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;
using System.Collections.Generic;
using System.Text.Json;

namespace Zenretia.CAD.Models
{
    public class CWave : CLineSymbol
    {
        #region Member Variables
        /// <summary>
        /// Height and Width are stored before Create runs in either constructor, because Create
        /// reads them.
        /// </summary>
        private double mHeight;
        private double mWidth;
        #endregion

        #region Constructors
        public CWave(IEnumerable<Vector2d> points, double height, double width, bool bCreate = true)
            : base(CSymbolType.Wave, points)
        {
            this.mHeight = height;
            this.mWidth = width;

            // With bCreate false the object is locked before Create runs, and the finally Unlock
            // releases it even if Create throws.
            if (!bCreate) this.Lock();
            try
            {
                this.Create();
            }
            finally
            {
                this.Unlock();
            }
        }

        public CWave(IEnumerable<CHandle> handles, double height, double width)
            : base(CSymbolType.Wave, handles)
        {
            mHeight = height;
            mWidth = width;
            // Unlike the point constructor, this one has no way to defer building, so it always
            // calls Create.
            this.Create();
        }
        #endregion

        #region Properties
        public double Height
        {
            get => this.mHeight;
            // A rebuild happens only when SetProperty reports a real change.
            set { if (this.SetProperty(ref this.mHeight, value)) this.Create(); }
        }
        public double Width
        {
            get => this.mWidth;
            set { if (this.SetProperty(ref this.mWidth, value)) this.Create(); }
        }
        #endregion

        #region Overridden Properties
        /// <summary>
        /// The array order is Height then Width, so anything reading Data back has to use the same
        /// order.
        /// </summary>
        public override string Data => JsonSerializer.Serialize(new double[] { this.Height, this.Width });
        #endregion

        #region Public functions
        /// <summary>
        /// The only difference from CZigzag is that CPath.Create is called here without a second
        /// argument.
        /// </summary>
        protected override void Create() => this.CreateCurveLine(this.Height, this.Width, points => CPath.Create(points));

        public override CEntity Clone(bool isPicking = false)
        {
            // The single default point is only there to satisfy the constructor; CopyTo then
            // brings over the source's state while the new object is locked.
            var newEntity = new CWave([default(Vector2d)], this.Height, this.Width, false);
            newEntity.Lock();
            try
            {
                this.CopyTo(newEntity, isPicking);
            }
            finally
            {
                newEntity.Unlock();
            }
            return newEntity;
        }
        #endregion
    }
}
