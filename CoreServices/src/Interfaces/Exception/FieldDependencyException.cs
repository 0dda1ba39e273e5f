using System;

namespace CoreServices.Interfaces.Exception
{
    /**
     * Exception wrapper used for FieldDependencyHandlers, when it calls 
     * some methods on Draft / DraftValue that can cause an Exception, it 
     * should throw a FieldDependencyException that wraps the base exception.
     * 
     * The viewmodel should catch these values, so it can provide a different
     * behavior.
     * 
     * **/
    public class FieldDependencyException : System.Exception
    {
        /// <summary>
        /// The wrapped exception is held here, not as InnerException, so InnerException stays null
        /// and Message is the default.
        /// </summary>
        public InvalidOperationException wrappedEx;

        public FieldDependencyException(InvalidOperationException ex)
        {
            this.wrappedEx = ex;
        }
    }
}
