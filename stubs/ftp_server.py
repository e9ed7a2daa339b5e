# Stand-in for the FTP server files.example: pyftpdlib serves one folder read-only to anonymous users on 127.0.0.1:21.
import sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class Handler(FTPHandler):
    def ftp_SIZE(self, path):
        # The servers FTPHelper was written for answer SIZE in ASCII mode too.
        mode, self._current_type = self._current_type, 'i'
        try:
            return FTPHandler.ftp_SIZE(self, path)
        finally:
            self._current_type = mode


Handler.authorizer = DummyAuthorizer()
Handler.authorizer.add_anonymous(sys.argv[1])
FTPServer(('127.0.0.1', 21), Handler).serve_forever()
