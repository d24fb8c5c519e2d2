/*
 * Handles an incoming deep link as a coroutine: it clears the pending link, reports it to
 * analytics, parses it as an absolute URI, turns its query into unescaped key/value pairs and
 * hands a non-empty "code" value to promo-code processing. Any other link is logged as
 * unsupported. ParseQuery builds the dictionary that ProcessDeepLink reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.Analytics;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    public static class DeepLinkGardenGameAISubControllerExt
    {

        public static IEnumerator ProcessDeepLink( DeepLinkGardenGameAISubController subController, GardenLogicContext gContext, String deepLink )
        {
            // Always consume the pending deep link, whether it is valid or not.
            MetaManager.instance.deepLink = null;

            // A null or empty link stops here, after the pending link is cleared but before
            // anything is reported to analytics.
            if( String.IsNullOrEmpty( deepLink ) )
                yield break;

            SkyAnalyticsSubManager.OnDeepLinkReceived( deepLink );

            // A relative or malformed string fails TryCreate and ends the coroutine with a
            // warning.
            if( !Uri.TryCreate( deepLink, UriKind.Absolute, out Uri uri ) )
            {
                SkyDebug.LogWarning( "[DeepLinkGardenGameAISubControllerExt.ProcessDeepLink] Unable to parse deep link: " + deepLink );
                yield break;
            }

            SkyDebug.Log( "[DeepLinkGardenGameAISubControllerExt.ProcessDeepLink] scheme=" + uri.Scheme + " host=" + uri.Host + " path=" + uri.AbsolutePath );

            Dictionary<String, String> queryParams = ParseQuery( uri.Query );
            foreach( KeyValuePair<String, String> param in queryParams )
                SkyDebug.Log( "[DeepLinkGardenGameAISubControllerExt.ProcessDeepLink] " + param.Key + " = " + param.Value );

            // A "code" key with an empty value falls through to the unsupported branch, the same
            // as a missing key.
            if( queryParams.TryGetValue( "code", out String promoCode ) && !String.IsNullOrEmpty( promoCode ) )
            {
                PromoCodeGardenAISubControllerExt.ProcessPromoCode( gContext, promoCode );
            }
            else
            {
                SkyDebug.LogError( "[DeepLinkGardenGameAISubControllerExt.ProcessDeepLink] Unsupported deep link (expected a 'code' param): " + deepLink );
            }
        }


        public static Dictionary<String, String> ParseQuery( String query )
        {
            Dictionary<String, String> result = new Dictionary<String, String>();
            if( String.IsNullOrEmpty( query ) )
                return result;

            // Uri.Query keeps its leading '?', so that character is dropped before splitting.
            if( query[ 0 ] == '?' )
                query = query.Substring( 1 );

            String[] pairs = query.Split( '&' );
            for( Int32 i = 0; i < pairs.Length; i++ )
            {
                String pair = pairs[ i ];
                if( String.IsNullOrEmpty( pair ) )
                    continue;

                // Only the first '=' splits a pair, so "a=b=c" gives key "a" and value "b=c". A
                // pair with no '=' becomes a key with an empty value.
                Int32 separator = pair.IndexOf( '=' );
                String key = separator < 0 ? pair : pair.Substring( 0, separator );
                String value = separator < 0 ? "" : pair.Substring( separator + 1 );
                // A repeated key keeps its last value, so "code=A&code=B" yields "B".
                result[ Uri.UnescapeDataString( key ) ] = Uri.UnescapeDataString( value );
            }
            return result;
        }
    }
}
