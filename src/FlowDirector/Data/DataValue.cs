/*
 * Holds one value of one of four kinds (int, bool, float, string), tagged by type, with the
 * payload kept in the nested InternalData so only that object needs to go through JSON. Set writes
 * the slot that matches the current tag and, with forceType, first retags the value from T. Get
 * reads the slot only when T matches the tag and otherwise yields default(T). The typed
 * constructors go through Set with forceType, and the copy constructor rebuilds a value through
 * Get.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FlowDirector.Data
{
    [Serializable]
    public class DataValue
    {
        // Data Serializable
        public string dataName;
        public string uid;
        public DataType type;
        /// <summary>
        /// Created inline, so every constructor, including the copy constructor that returns early
        /// on null, starts with a payload object.
        /// </summary>
        public InternalData internalData = new InternalData();


        #region DATA
        // This data is the only needed to serialize through JSON
        [Serializable]
        public class InternalData
        {

            // data
            public int dataInt;
            public bool dataBool;
            public float dataFloat;
            public string dataString;
        }

        // These accesors are meant to maintain back compability, do not use them externally
        private int dataInt { get { return internalData.dataInt; } set { internalData.dataInt = value; } } 

        private bool dataBool { get { return internalData.dataBool; } set { internalData.dataBool = value; } }

        private float dataFloat { get { return internalData.dataFloat; } set { internalData.dataFloat = value; } }

        private string dataString { get { return internalData.dataString; } set { internalData.dataString = value; } }

        #endregion

        #region CONSTRUCTORS

        public DataValue(DataValue dataValue)
        {
            // A null source only logs, leaving a default-constructed value with an empty payload.
            if (dataValue == null)
            {
                Debug.LogError("null dataValue value");
                return;
            }

            // Primero copiamos los atributos myslef
            uid = dataValue.uid;
            dataName = dataValue.dataName;
            type = dataValue.type;

            // Luego TODOS los data
            dataInt = dataValue.Get<int>();
            dataBool = dataValue.Get<bool>();
            dataFloat = dataValue.Get<float>();
            dataString = dataValue.Get<string>();
        }

        /// <summary>
        /// forceType makes the tag follow the argument, so new DataValue(5) becomes an INT holding
        /// 5 and new DataValue("a") a STRING.
        /// </summary>
        public DataValue(int data)
        {
            Set(data, true);
        }

        public DataValue(bool data)
        {
            Set(data, true);
        }

        public DataValue(float data)
        {
            Set(data, true);
        }

        public DataValue(string data)
        {
            Set(data, true);
        }

        public DataValue()
        {
            
        }
        #endregion

        #region SETTERS / GETTERS
        /// <summary>
        /// The ChangeType calls convert a field to the type it already has, which lets it be
        /// returned as T without converting between kinds: a FLOAT value read with Get&lt;int&gt;()
        /// returns 0, not a rounded number.
        /// </summary>
        public T Get<T>()
        {
            if (GetTypeOfData() == typeof(T))
            {
                switch (type)
                {
                    case DataType.INT:
                        return (T)Convert.ChangeType(dataInt, typeof(T));

                    case DataType.BOOL:
                        return (T)Convert.ChangeType(dataBool, typeof(T));

                    case DataType.FLOAT:
                        return (T)Convert.ChangeType(dataFloat, typeof(T));

                    case DataType.STRING:
                        return (T)Convert.ChangeType(dataString, typeof(T));
                }
            }
            // Also reached when the tag is none of the four, since GetTypeOfData then returns null
            // and matches no T.
            return default(T);
        }

        // Element  forceType is to establish if we want to change the type of the DataValue, can be arose errors if not knowing what it does
        public void Set<T>(T dataToSet, bool forceType = false)
        {
            // Without forceType the write succeeds only when T matches the current tag: Set(3) on
            // a FLOAT value logs "Type not defined" and leaves it unchanged, because 3 is an int.
            // With forceType the tag is changed first, so any of the four types passes the check;
            // other types such as double keep the old tag and still log.
            if (forceType) 
                SetTypeOfData(dataToSet);

            if (GetTypeOfData() == typeof(T))
            {
                switch (type)
                {
                    case DataType.INT:
                        dataInt = (int)Convert.ChangeType(dataToSet, typeof(int));
                        break;
                    case DataType.BOOL:
                        dataBool = (bool)Convert.ChangeType(dataToSet, typeof(bool));
                        break;
                    case DataType.FLOAT:
                        dataFloat = (float)Convert.ChangeType(dataToSet, typeof(float));
                        break;
                    case DataType.STRING:
                        dataString = (string)Convert.ChangeType(dataToSet, typeof(string));
                        break;
                }
            }
            else
            {
                Debug.LogError("Type not defined");
            }
        }
        #endregion

        /// <summary>
        /// Maps the tag to its CLR type, or null for a tag outside the four cases, which Get and
        /// Set treat as a mismatch.
        /// </summary>
        private Type GetTypeOfData()
        {
            switch (type)
            {
                case DataType.INT:
                    return typeof(int);
                    
                case DataType.BOOL:
                    return typeof(bool);

                case DataType.FLOAT:
                    return typeof(float);

                case DataType.STRING:
                    return typeof(string);
            }
            return null;
        }

        /// <summary>
        /// Compares T exactly, so at most one branch matches; any other T leaves the tag untouched.
        /// </summary>
        private void SetTypeOfData<T>(T data)
        {
            Type dataType = typeof(T);
            
            Type intType = typeof(int);
            Type boolType = typeof(bool);
            Type floatType = typeof(float);
            Type stringType= typeof(string);

            if(intType == dataType)
            {
                type = DataType.INT;
            }

            if (boolType == dataType)
            {
                type = DataType.BOOL;
            }

            if (floatType == dataType)
            {
                type = DataType.FLOAT;
            }

            if (stringType == dataType)
            {
                type = DataType.STRING;
            }
        }

        /// <summary>
        /// One name per enum member, in the order Enum.GetValues gives them, which is by underlying
        /// value.
        /// </summary>
        public static string[] GetDataTypes()
        {
            DataType[] asEnumerator = (DataType[])Enum.GetValues(typeof(DataType));
            List<string> dataTypes = new List<string>();
            foreach (var element in asEnumerator)
            {
                dataTypes.Add(element.ToString());
            }
            return dataTypes.ToArray();
        }

    }
}
