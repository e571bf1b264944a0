using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace TelsaLor.Client.BusinessLayer.Extensions
{
    /// <summary>
    /// Classe de extensão para conversão do tipo <see cref="object"/>.
    /// </summary>
    public static class TypeConverter
    {
        /// <summary>
        /// Caractere de separação utilizado na montagem da query string entre chave-valor.
        /// </summary>
        private const string QUERY_STRING_VALUE_SEPERATOR = "=";

        /// <summary>
        /// Caractere de separação utilizado na montagem da query string entre propriedades.
        /// </summary>
        private const string QUERY_STRING_PROPERTY_SEPARATOR = "&";

        /// <summary>
        /// Converte um objeto em um dicionário de chave-valor para envio ao servidor WEB.
        /// </summary>
        /// <param name="source">Objeto a ser convertido em dicionário de chave-valor.</param>
        /// <returns>Dicionário de chave-valor a ser utilizado na criação do FormData do objeto a ser
        /// enviado para o servidor WEB.</returns>
        /// <remarks>Os valores nulos serão aceitos e debidamente identificados pelo construtor de
        /// formdata.</remarks>
        public static IDictionary<string, string> ToFormData(this object source)
        {
            var result = new Dictionary<string, string>();
            foreach (var prop in source.GetType().GetTypeInfo().DeclaredProperties)
            {

                if (prop.GetCustomAttribute(typeof(JsonIgnoreAttribute)) == null)
                {
                    string propertyName = prop.Name;

                    var jsonProp = prop.GetCustomAttribute(typeof(JsonPropertyAttribute)) as JsonPropertyAttribute;
                    if (jsonProp != null)
                    {
                        propertyName = jsonProp.PropertyName;
                    }

                    object value = prop.GetValue(source) ?? string.Empty;

                    if (!value.GetType().GetTypeInfo().IsValueType
                        && value.GetType() != typeof(Guid)
                        && value.GetType() != typeof(string))
                    {
                        value = value.ToJson();
                    }

                    result.Add(propertyName, value.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Converte um objeto em uma "query string" para envio ao servidor WEB.
        /// </summary>
        /// <param name="source">Objeto a ser convertido em "query string".</param>
        /// <returns><see cref="string"/> formatada para o envio ao servidor WEB embutida na URL.
        /// </returns>
        public static string ToQueryString(this object source)
        {
            var result = new StringBuilder();
            foreach (var prop in source.GetType().GetTypeInfo().DeclaredProperties)
            {
                if (result.Length > 0)
                {
                    result.Append(QUERY_STRING_PROPERTY_SEPARATOR);
                }

                result.Append(prop.Name.ToLower());
                result.Append(QUERY_STRING_VALUE_SEPERATOR);
                result.Append(Uri.EscapeDataString((prop.GetValue(source) ?? string.Empty).ToString()));
            }

            return result.ToString();
        }

        /// <summary>
        /// Converte um dicionário de chave-valor em uma "query string" para envio ao servidor WEB.
        /// </summary>
        /// <param name="source">Dicionário de chave-valor a ser convertido
        /// em "query string".</param>
        /// <returns><see cref="string"/> formatada para o envio ao servidor WEB
        /// embutida na URL.</returns>
        public static string ToQueryString(this Dictionary<string,string> source)
        {
            if (source == null || source.Count == 0)
            {
                return string.Empty;
            }

            var result = new StringBuilder();
            foreach (var property in source)
            {
                if (result.Length > 0)
                {
                    result.Append(QUERY_STRING_PROPERTY_SEPARATOR);
                }

                result.Append(Uri.EscapeDataString(property.Key));
                result.Append(QUERY_STRING_VALUE_SEPERATOR);
                result.Append(Uri.EscapeDataString(property.Value ?? string.Empty));
            }

            return result.ToString();
        }

        /// <summary>
        /// Converte um objeto para um string JSON.
        /// </summary>
        /// <param name="source">Objeto que será convertido.</param>
        /// <param name="useFullType">Indica se deve gerar as informações do fully qualified type, a 
        /// fim de identificar objetos com hierarquia de tipos específica.</param>
        /// <param name="escapeHtml">Indica se os caracteres especiais devem ser escapados utilizando
        /// sua representação Unicode (HTML Encode).</param>
        /// <returns>String JSON representando o objeto.</returns>
        public static string ToJson(this object source, bool useFullType = false, bool escapeHtml = false)
        {
            return JsonConvert.SerializeObject(source, new JsonSerializerSettings
            {
                TypeNameHandling = useFullType ? TypeNameHandling.All : TypeNameHandling.Auto,
                StringEscapeHandling = escapeHtml ? StringEscapeHandling.EscapeHtml :
                    StringEscapeHandling.Default,
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            });
        }

        /// <summary>
        /// Deserializa uma string JSON em um objeto.
        /// </summary>
        /// <typeparam name="T">Tipo de objeto que será criado.</typeparam>
        /// <param name="serializedObject">String JSON que representa o objeto.</param>
        /// <param name="useFullType">Indica se deve utilizar as informações do fully qualified type,
        /// a fim de identificar objetos com hierarquia de tipos específica.</param>
        /// <param name="escapeHtml">Indica se devem ser deserializadas as caracteres especiais
        /// representados em código Unicode (HTML Decode).</param>
        /// <returns>Objeto criado a partir de desserialização da string JSON.</returns>
        public static T ToObject<T>(this string serializedObject, bool useFullType = false,
            bool escapeHtml = false)
        {
            return JsonConvert.DeserializeObject<T>(serializedObject, new JsonSerializerSettings
            {
                TypeNameHandling = useFullType ? TypeNameHandling.All : TypeNameHandling.Auto,
                StringEscapeHandling = escapeHtml ? StringEscapeHandling.EscapeHtml :
                    StringEscapeHandling.Default,
                DateFormatHandling = DateFormatHandling.IsoDateFormat
            });
        }

        /// <summary>
        /// Converte um array de bytes em uma string.
        /// </summary>
        /// <param name="byteArray"><see cref="Array"/> de bytes.</param>
        /// <returns><see cref="string"/> com os dados de um <see cref="Array"/> de bytes.</returns>
        /// <exception cref="ArgumentException">Dados da string não podem ser convertidos em um array
        /// de algum tipo primitivo.</exception>
        /// <exception cref="ArgumentNullException">o parâmetro 'chars' é uma referência nula.</exception>
        /// <exception cref="ArgumentOutOfRangeException">O parâmetro 'index' é menor que zero. -ou-
        /// O parâmetro 'count' é menor que zero.</exception>
        /// <exception cref="ArgumentException">'index' mais 'count' denota um local fora de 'chars'.
        /// </exception>
        public static string FromArrayToString(this byte[] byteArray)
        {
            return Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
        }

        /// <summary>
        /// Converte um <see cref="DateTime"/> em string ISO 8601 referente à hora UTC.
        /// <para>Por exemplo horário local 10:00-03:00 o horário UTC seria 13:00:00 e teria formato
        /// de retorno: 2008-06-15T13:45:30</para>
        /// </summary>
        /// <param name="date"><see cref="DateTime"/> a ser convertida em <see cref="string"/>
        /// no horário UTC.</param>
        /// <returns><see cref="string"/> no formado ISO 8601 com o horário UTC.</returns>
        public static string ToUTCDateString(this DateTime date)
        {
            return date.ToUniversalTime().ToString("s");
        }

        /// <summary>
        /// Efetua o clone de um objeto.
        /// </summary>
        /// <typeparam name="T">Tipo de objeto que será retornado.</typeparam>
        /// <param name="source">Objeto de origem que será utilizada para clonagem.</param>
        /// <returns>Objeto clonado baseado na origem.</returns>
        public static T Clone<T>(this T source)
        {
            return source.ToJson(false, false).ToObject<T>();
        }
    }
}
