/*
 * Defines an exception type that adds no fields or message to SystemException.
 */
using System;
using UnityEngine;

class GameEndException : SystemException
{
    public GameEndException()
    {
    }
}
