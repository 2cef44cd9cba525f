/*
 * Internal contract for types that process an InteractionOutput from the analyze namespace.
 */
using com.bridara.scapp.chart.analyze;

namespace com.bridara.scapp.chart
{    
    internal interface IInteractionHandler
    {
        void ProcessInteractionEvent(InteractionOutput output);
    }
}
