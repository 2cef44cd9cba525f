/*
 * Callback signatures for an asynchronous task and its failure, which also receives the Exception.
 */
using System;

namespace com.bridara.scapp.uicommon
{
    public delegate void AsyncTaskHandler(object param);
    public delegate void AsyncTaskErrorHandler(object param, Exception e);
}
