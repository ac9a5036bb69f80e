namespace FenroNor.ElriTor
{
   /// <summary>Enumerates the different types to identify a standard.</summary>
   public enum StandardType
   {
        /// <summary>Unknown or unsupported standard.</summary>
		Unknown,

		/// <summary>The DIN standard.</summary>
         DIN,

      /// <summary>The ISA standard.</summary>
         ISA, 

      /// <summary>The ISO standard.</summary>
         ISO,

         /// <summary>
         /// JIS and PIP are further standards next to the documented ones.
         /// </summary>
         JIS,

         PIP
   }
}
