// Stand-in for the MOP2 pooler (QFSW.MOP2): named pools that instantiate their template when empty, hand objects out
// active and take them back inactive. Host side: ObjectPool.Create(template, name) and MasterObjectPooler.AddPool(pool).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QFSW.MOP2
{
    public class ObjectPool : ScriptableObject
    {
        [SerializeField] private string _name = "";
        [SerializeField] private GameObject _template;

        private readonly Stack<GameObject> _pooledObjects = new Stack<GameObject>();

        public string PoolName { get { return string.IsNullOrEmpty(_name) ? (_template != null ? _template.name : name) : _name; } }

        public static ObjectPool Create(GameObject template, string name = null)
        {
            var pool = CreateInstance<ObjectPool>();
            pool._template = template;
            pool._name = name ?? template.name;
            pool.name = pool._name;
            return pool;
        }

        public GameObject GetObject()
        {
            GameObject obj = null;
            while (obj == null && _pooledObjects.Count > 0)
            {
                obj = _pooledObjects.Pop();
            }
            if (obj == null)
            {
                obj = Instantiate(_template);
            }
            obj.SetActive(true);
            return obj;
        }

        public GameObject GetObject(Vector3 position)
        {
            GameObject obj = GetObject();
            obj.transform.position = position;
            return obj;
        }

        public GameObject GetObject(Vector3 position, Quaternion rotation)
        {
            GameObject obj = GetObject(position);
            obj.transform.rotation = rotation;
            return obj;
        }

        public void Release(GameObject obj)
        {
            obj.SetActive(false);
            _pooledObjects.Push(obj);
        }
    }

    public class MasterObjectPooler : MonoBehaviour
    {
        private readonly Dictionary<string, ObjectPool> _poolTable = new Dictionary<string, ObjectPool>();

        public static MasterObjectPooler Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void AddPool(ObjectPool pool)
        {
            _poolTable[pool.PoolName] = pool;
        }

        public ObjectPool GetPool(string poolName)
        {
            ObjectPool pool;
            if (!_poolTable.TryGetValue(poolName, out pool))
            {
                throw new ArgumentException("Cannot get pool " + poolName + " as it is not present in the MOP.");
            }
            return pool;
        }
    }
}
