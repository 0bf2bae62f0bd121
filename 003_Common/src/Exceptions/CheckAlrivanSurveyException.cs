/*
 * Exception that carries either one message or a list of check errors.
 */
using System;
using System.Collections.Generic;

namespace Common.Exceptions
{
public partial class CheckAlrivanSurveyException : Exception
{
public List<string> Errors { get; set; }

/// <summary>
/// Errors stays null when built this way.
/// </summary>
public CheckAlrivanSurveyException(string message) : base(message)
{
}

public CheckAlrivanSurveyException(List<string> errors)
{
Errors = errors;
}
}
}
