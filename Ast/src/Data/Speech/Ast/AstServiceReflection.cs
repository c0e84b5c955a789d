/*
 * Builds the protobuf reflection descriptor for the translation service messages from a
 * Base64-encoded file descriptor. The static constructor decodes the text, links it to three
 * descriptors it depends on, and registers the CLR types, parsers, property names and oneof names
 * of three messages. Descriptor then returns the result, and the first access to it runs the
 * constructor.
 */
using pb = Google.Protobuf;
using pbr = Google.Protobuf.Reflection;

namespace Data.Speech.Ast
{
    public static class AstServiceReflection
    {
        /// <summary>
        /// Set once by the static constructor and only read afterwards.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        static AstServiceReflection()
        {
            // The Base64 text is split over twenty-four table entries that are joined in this
            // order before decoding; a changed order or entry makes the decode or the parse below
            // fail.
            byte[] descriptorData = System.Convert.FromBase64String(
                StringTable.Get(88665295) + StringTable.Get(88665100) + StringTable.Get(88665153) + StringTable.Get(88665478) +
                StringTable.Get(88665563) + StringTable.Get(88665368) + StringTable.Get(88665437) + StringTable.Get(88665746) +
                StringTable.Get(88665815) + StringTable.Get(88665620) + StringTable.Get(88665705) + StringTable.Get(88666030) +
                StringTable.Get(88666083) + StringTable.Get(88665888) + StringTable.Get(88665957) + StringTable.Get(88664250) +
                StringTable.Get(88664319) + StringTable.Get(88664124) + StringTable.Get(88664177) + StringTable.Get(88664502) +
                StringTable.Get(88664331) + StringTable.Get(88664392) + StringTable.Get(88664717) + StringTable.Get(88664770));

            // The dependency array has to match the imports listed inside the encoded descriptor,
            // and reading each dependency's Descriptor first builds those files.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[]
                {
                    Data.Speech.Event.EventsReflection.Descriptor,
                    Data.Speech.Common.RpcmetaReflection.Descriptor,
                    Data.Speech.Understanding.AuBaseReflection.Descriptor,
                },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[]
                {
                    new pbr::GeneratedClrTypeInfo(typeof(ReqParams), ReqParams.Parser,
                        new string[]
                        {
                            StringTable.Get(88664799), StringTable.Get(88664788), StringTable.Get(88664831),
                            StringTable.Get(88664578), StringTable.Get(88664594),
                        },
                        null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(TranslateRequest), TranslateRequest.Parser,
                        new string[]
                        {
                            StringTable.Get(88664621), StringTable.Get(88664627), StringTable.Get(88664655),
                            StringTable.Get(88664644), StringTable.Get(88664682), StringTable.Get(88664696),
                            StringTable.Get(88664970),
                        },
                        new string[] { StringTable.Get(88664621), StringTable.Get(88664970) },
                        null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(TranslateResponse), TranslateResponse.Parser,
                        new string[]
                        {
                            StringTable.Get(88664964), StringTable.Get(88664627), StringTable.Get(88665001),
                            StringTable.Get(88664998), StringTable.Get(88665011), StringTable.Get(88665027),
                            StringTable.Get(88665053), StringTable.Get(88665064),
                        },
                        new string[] { StringTable.Get(88664964) },
                        null, null, null),
                }));
        }

        /// <summary>
        /// Returns the descriptor built by the static constructor.
        /// </summary>
        public static pbr::FileDescriptor Descriptor
        {
            get { return descriptor; }
        }
    }
}
