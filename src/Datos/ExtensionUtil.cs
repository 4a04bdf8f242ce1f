using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Datos
{
    public static class ExtensionUtil
    {
        public static IEnumerable<T> Sort<T>(this IEnumerable<T> source, string sortExpression)
        {
            string[] parts = sortExpression.Split(' ');
            var param = Expression.Parameter(typeof(T), string.Empty);
            var property = Expression.Property(param, parts[0]);
            var sortExpr = Expression.Lambda<Func<T, object>>(Expression.Convert(property, typeof(object)), param);

            if (parts.Length > 1)
            {
                if (parts[1].Equals("descending", StringComparison.OrdinalIgnoreCase))
                {
                    return source.AsQueryable().OrderByDescending(sortExpr);
                }
                else if (parts[1].Equals("ascending", StringComparison.OrdinalIgnoreCase))
                {
                    return source.AsQueryable().OrderBy(sortExpr);
                }
                else
                {
                    throw new ArgumentException("Direccion incorrecta.", "sortExpression");
                }
            }
            else
            {
                throw new ArgumentException("Argumento incorrecto", "sortExpression");
            }
        }

        public static object ToType<T>(this object obj, T type)
        {
            //create instance of T type object:
            var tmp = Activator.CreateInstance(Type.GetType(type.ToString()));

            //loop through the properties of the object you want to covert:          
            foreach (var pi in obj.GetType().GetProperties())
            {
                try
                {
                    //get the value of property and try 
                    //to assign it to the property of T type object:
                    tmp.GetType().GetProperty(pi.Name).SetValue(tmp,
                                                              pi.GetValue(obj, null),
                                                              null);
                }
                catch { }
            }
            //return the T type object:         
            return tmp;
        }

        public static object ToNonAnonymousList<T>(this List<T> list, Type t)
        {
            //define system Type representing List of objects of T type:
            var genericType = typeof(List<>).MakeGenericType(t);

            //create an object instance of defined type:
            var l = Activator.CreateInstance(genericType);

            //get method Add from from the list:
            var addMethod = l.GetType().GetMethod("Add");

            //loop through the calling list:
            foreach (T item in list)
            {
                //convert each object of the list into T object by calling extension ToType<T>()
                //Add this object to newly created list:
                addMethod.Invoke(l, new object[] { item.ToType(t) });
            }

            //return List of T objects:
            return l;
        }

        public static void Update<T>(this IEnumerable<T> source, params Action<T>[] updates)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (updates == null) throw new ArgumentNullException("updates");

            foreach (var item in source)
                foreach (var update in updates)
                    update(item);
        }


    }
}
