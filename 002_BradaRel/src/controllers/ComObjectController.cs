/*
 * Static helpers that release COM references held by the add-in, either a single object or the
 * Range of each IRange in a list.
 */
using BradaRel.model;
using BradaRel.model.documentobjects;
using log4net;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;

namespace BradaRel.controllers
{
    public class ComObjectController
    {
        public static int Cleanup<T>(T obj)
        {
            if (obj != null && System.Runtime.InteropServices.Marshal.IsComObject(obj))
            {
                return System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
            }
            // -1 means null or not a COM object; otherwise the result is the remaining count from
            // ReleaseComObject.
            return -1;
        }

        public static void Cleanup(List<IRange> objects)
        {
            objects.ForEach(item =>
            {
                Cleanup(item.Range);
                item.Range = null;
            });
        }
    }
}
