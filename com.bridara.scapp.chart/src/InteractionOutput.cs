using System;
using System.Threading;

namespace com.bridara.scapp.chart
{
	/// <summary>
	/// Represents a specific output session of the gesture engine.
	/// </summary>
	internal class InteractionOutput
	{
		/// <summary>
        /// A <c>INTERACTION_CONTEXT_OUTPUT</c> data structure returned by 
        /// INERACTION_CONTEXT_OUTPUT_CALLBACK.
        /// </summary>
		internal Win32.INTERACTION_CONTEXT_OUTPUT Data;

        /// <summary> An <c>HINTERACTIONCONTEXT</c> identifies the context. </summary>
		private IntPtr _interactionContext;

        /// <summary>
        /// The IInteractionHandler interface represents the interaction handler
        /// attached to the context, which will receive callbacks for progress
        /// and completion of interaction.
        /// </summary>
		private IInteractionHandler _interactionHandler;

		/// <summary>
        /// The SynchronizationContext used for marshalling on the UI control's thread.
        /// </summary>
		private SynchronizationContext _syncContext;

		// Helper function to test a given flag bit
		internal bool IsBegin()
		{
			// Each test masks one flag out of InteractionFlags; several flags can be set at once,
			// so IsBegin and IsEnd can both be true for the same output.
			return ((Data.InteractionFlags & Win32.INTERACTION_FLAGS.BEGIN) == 0) ? false : true;
		}

		// Helper function to test a given flag bit
		internal bool IsInertia()
		{
			return ((Data.InteractionFlags & Win32.INTERACTION_FLAGS.INERTIA) == 0) ? false : true;
		}

		// Helper function to test a given flag bit
		internal bool IsEnd()
		{
			return ((Data.InteractionFlags & Win32.INTERACTION_FLAGS.END) == 0) ? false : true;
		}

        //--------------------------------------------------------------
        // Expose accessors for private member fields.
        //--------------------------------------------------------------

		internal IntPtr InteractionContext
		{
			get { return _interactionContext; }
		}

		/// <summary>
        /// Constructor.
        /// </summary>
		internal InteractionOutput(IntPtr interactionContext, 
            IInteractionHandler interactionHandler, 
            SynchronizationContext syncContext)
		{
			_interactionContext = interactionContext;
			_interactionHandler = interactionHandler;
			_syncContext = syncContext;

			// Every session starts alive; only code outside this class sets Alive to false.
			Alive = true;
		}

		/// <summary>
        /// Get/set whether the InteractionContext for an output session is alive or not.
        /// </summary>
		internal bool Alive
		{
			get { return _Alive; }
			set { _Alive = value; }
		}
		private bool _Alive;

		internal IInteractionHandler InteractionHandler
		{
			get { return _interactionHandler; }
		}

		internal SynchronizationContext SyncContext
		{
			get { return _syncContext; }
		}
	}
}
