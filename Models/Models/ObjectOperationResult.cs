/*
 * Extends the base result with a typed payload. Only the payload constructor marks success, and
 * ObjectClass is filled only there; the other two constructors leave it null.
 */
using System;

namespace Models.Models
{
    public class ObjectOperationResult<T> : BaseOperationResult
    {
        public T CurrentObject { get; set; }

        private string objectClass;

        public string ObjectClass
        {
            get
            {
                return this.objectClass;
            }
        }

        public ObjectOperationResult(Exception ex)
            : base(ex)
        {
        }

        public ObjectOperationResult(bool isSuccess, bool hasError, string errorMessage)
            : base(isSuccess, hasError, errorMessage)
        {
        }

        public ObjectOperationResult(T currentObject)
        {
            this.HasError = false;
            this.IsSuccess = true;

            this.CurrentObject = currentObject;
            // currentObject must not be null because GetType is called on it. ObjectClass holds
            // the runtime type, which may be a subclass of T.
            this.objectClass = currentObject.GetType().FullName;
        }
    }
}
