# Settings for the start and test commands: this machine's database and stand-in servers, es-ES dates.
export BRATETO_DB_HOST=${BRATETO_DB_HOST:-127.0.0.1}
export BRATETO_DB_PASSWORD=${BRATETO_DB_PASSWORD:-brateto}
export LANG=es_ES.UTF-8
export MONO_IOMAP=all
# App D: the toll API, directions, camera store and file share stand-ins (stubs/servers/toll_servers.py).
export TOLL_API_URL=${TOLL_API_URL:-http://127.0.0.1:8732/api/tolls/}
export DIRECTIONS_URL=${DIRECTIONS_URL:-'http://127.0.0.1:8732/maps/api/directions/json?origin={0}&destination={1}'}
export CAMERA_STORE_URL=${CAMERA_STORE_URL:-http://127.0.0.1:8732/devstoreaccount1/cctvfeedfs/}
export CAMERA_STORE_SAS=${CAMERA_STORE_SAS:-'?sv=2018-03-28&sig=stand-in'}
export AZURE_STORAGE_CONNECTION_STRING=${AZURE_STORAGE_CONNECTION_STRING:-'DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=c3RhbmQtaW4ta2V5;FileEndpoint=http://127.0.0.1:8732/devstoreaccount1;'}
export FILE_SHARE_DIR=${FILE_SHARE_DIR:-/tmp/brivinix-file-share}
export GEOLOCATOR_POSITION=${GEOLOCATOR_POSITION:-3.25,101.62}
