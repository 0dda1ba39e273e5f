/*
 * Draft stages numbered 1 to 4 in order; no member has the default value 0.
 */
using System;

namespace CoreServices.Interfaces.Exception
{
    public enum DraftStage
    {
        DraftCreate = 1,
        DocumentSetup = 2,
        UpdateValues = 3,
        Finalize = 4
    }
}
