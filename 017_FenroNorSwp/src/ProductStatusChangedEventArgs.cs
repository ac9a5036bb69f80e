/*
 * Carries a product's status before and after a change as an immutable pair for an event. The
 * second constructor copies both values from another instance.
 */
using System;

namespace FenroNor.Swp {
    public class ProductStatusChangedEventArgs : EventArgs {
        private readonly ProductStatus _newProductStatus;
        private readonly ProductStatus _oldProductStatus;

        public ProductStatusChangedEventArgs(ProductStatus newProductStatus, ProductStatus oldProductStatus) {
            this._newProductStatus = newProductStatus;
            this._oldProductStatus = oldProductStatus;
        }

        /// <summary>
        /// Reads e's properties, so a null e throws NullReferenceException.
        /// </summary>
        public ProductStatusChangedEventArgs(ProductStatusChangedEventArgs e) {
            this._newProductStatus = e.NewProductStatus;
            this._oldProductStatus = e.OldProductStatus;
        }

        public ProductStatus NewProductStatus {
            get { return _newProductStatus; }
        }

        public ProductStatus OldProductStatus {
            get { return _oldProductStatus; }
        }
    }
}
