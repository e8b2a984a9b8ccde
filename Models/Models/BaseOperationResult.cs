/*
 * Carries the outcome of an operation as a success flag, an error flag and a message. The
 * exception constructor builds the message from the exception chain, the default constructor gives
 * a neutral state, and the third constructor sets all three values as given.
 */
using System;

namespace Models.Models
{
    public class BaseOperationResult
    {
        public bool IsSuccess { get; set; }

        public bool HasError { get; set; }

        public string ErrorMessage { get; set; }

        public BaseOperationResult(Exception ex)
        {
            this.IsSuccess = false;
            this.HasError = true;
            string result = "";

            // When an inner exception exists, its message replaces the outer one, and a
            // second-level inner message is appended after a colon and CRLF. Deeper levels are
            // ignored. The outer message is used only when there is no inner exception.
            if (ex.InnerException != null &&
                ex.InnerException.Message != null)
            {
                result = ex.InnerException.Message;

                if (ex.InnerException.InnerException != null &&
                    ex.InnerException.InnerException.Message != null)
                {
                    result = $"{result}:\r\n{ex.InnerException.InnerException.Message}";
                }
            }
            else
            {
                result = ex.Message;
            }

            this.ErrorMessage = result;
        }

        /// <summary>
        /// The default state is neither success nor error, with an empty message rather than null.
        /// </summary>
        public BaseOperationResult()
        {
            this.IsSuccess = false;
            this.HasError = false;
            this.ErrorMessage = "";
        }

        public BaseOperationResult(bool isSuccess, bool hasError, string errorMessage)
        {
            this.IsSuccess = isSuccess;
            this.HasError = hasError;
            this.ErrorMessage = errorMessage;
        }
    }
}
