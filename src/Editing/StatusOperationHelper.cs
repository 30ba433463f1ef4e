/*
 * Extension helpers that snapshot the document at two caret positions and wrap the pair in a
 * MathDocumentStatusOperation. One passes it to the area's InsertOperation; the other returns it
 * for the caller to use.
 */
using Sytazo.Windows.MathEditor.Document;

namespace Sytazo.Windows.MathEditor.Editing
{
    internal static class StatusOperationHelper
    {
        public static void AddStatusOperation(this MathArea mathArea, MathPosition prePosition, MathPosition afterPosition)
        {
            // The snapshots are taken at call time, not when undo runs.
            MathPositionStatus preStatus = MathPositionStatus.BuildStatus(prePosition);
            MathPositionStatus afterStatus = MathPositionStatus.BuildStatus(afterPosition);
            mathArea.InsertOperation(new MathDocumentStatusOperation(mathArea, preStatus, afterStatus));
        }

        public static MathDocumentStatusOperation BuildStatusOperation(this MathArea mathArea, MathPosition prePosition, MathPosition afterPosition)
        {
            MathPositionStatus preStatus = MathPositionStatus.BuildStatus(prePosition);
            MathPositionStatus afterStatus = MathPositionStatus.BuildStatus(afterPosition);
            return new MathDocumentStatusOperation(mathArea, preStatus, afterStatus);
        }
    }
}
